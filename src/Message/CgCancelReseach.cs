/*
 * Carries a client request to give up a research, holding only the player id, which WriteImpl and
 * ReadImpl move through a Rudp.RudpBuffer as one 64-bit value.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 客户端放弃研究的请求
    /// </summary>
	public class CgCancelReseach : AbstractNetMessage
	{	
		public CgCancelReseach()
		{
		}
		
		public CgCancelReseach(long PlayerId)
		{
			this.PlayerId = PlayerId;
		}
		
		public long PlayerId {get;set;}
		
		public override short Type {
			get { return 140; }
		}

		public override string TypeName { 
			get { return "CG_CANCEL_RESEACH"; }
		}
		
		/// <summary>
		/// Every call throws ArgumentException naming the requested type.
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
		/// Returns false for null or for another type; otherwise it returns IsEquals of a fresh
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgCancelReseach temp = obj as CgCancelReseach;
			if (temp == null) return false;
			
			bool isEqual = new EqualsBuilder().IsEquals;
			
			return isEqual;
		}
		
		public override int GetHashCode()
		{
			return new HashCodeBuilder().HashCode;
		}
		
		/// <summary>
		/// Gives a text of the form "CgCancelReseach [PlayerId = 42]" for a player id of 42.
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append("CgCancelReseach [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
