/*
 * Carries a client request to buy a player shield as two numbers, a 64-bit player id and a 32-bit
 * shield id. WriteImpl and ReadImpl move them through a Rudp.RudpBuffer in that order.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 客户端发送购买玩家护盾的请求
    /// </summary>
	public class CgBuyShield : AbstractNetMessage
	{	
		public CgBuyShield()
		{
		}
		
		public CgBuyShield(long PlayerId, int ShieldId)
		{
			this.PlayerId = PlayerId;
			this.ShieldId = ShieldId;
		}
		
		public long PlayerId {get;set;}

		public int ShieldId {get;set;}
		
		public override short Type {
			get { return 158; }
		}

		public override string TypeName { 
			get { return "CG_BUY_SHIELD"; }
		}
		
		/// <summary>
		/// Every call throws ArgumentException that names the requested type.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}
		
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteInt32(buffer, ShieldId);
		}
		
		/// <summary>
		/// Reads PlayerId before ShieldId, mirroring WriteImpl; the wider value comes first on both
		/// sides.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			ShieldId = MessageUtil.ReadInt32(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for a non-CgBuyShield; otherwise it returns IsEquals of a new
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgBuyShield temp = obj as CgBuyShield;
			if (temp == null) return false;
			
			bool isEqual = new EqualsBuilder().IsEquals;
			
			return isEqual;
		}
		
		public override int GetHashCode()
		{
			return new HashCodeBuilder().HashCode;
		}
		
		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.Append("CgBuyShield [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("ShieldId = ");
			sb.Append(ShieldId);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
