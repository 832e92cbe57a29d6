/*
 * Carries a client request to drop the player's shield on its own side; the message body is the
 * player id alone, written to and read from a Rudp.RudpBuffer as one 64-bit value.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 玩家客户端发送单方面解除护盾请求
    /// </summary>
	public class CgCancelShield : AbstractNetMessage
	{	
		public CgCancelShield()
		{
		}
		
		public CgCancelShield(long PlayerId)
		{
			this.PlayerId = PlayerId;
		}
		
		public long PlayerId {get;set;}
		
		public override short Type {
			get { return 159; }
		}

		public override string TypeName { 
			get { return "CG_CANCEL_SHIELD"; }
		}
		
		/// <summary>
		/// Every call throws ArgumentException with the requested type in its text.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}
		
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
		}
		
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for another type; otherwise the result is IsEquals of a new
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgCancelShield temp = obj as CgCancelShield;
			if (temp == null) return false;
			
			bool isEqual = new EqualsBuilder().IsEquals;
			
			return isEqual;
		}
		
		public override int GetHashCode()
		{
			return new HashCodeBuilder().HashCode;
		}
		
		/// <summary>
		/// For PlayerId 7 this gives "CgCancelShield [PlayerId = 7]".
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append("CgCancelShield [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
