/*
 * Carries a client request to cancel a building upgrade: a 64-bit player id and a 32-bit Uid.
 * WriteImpl writes them into a Rudp.RudpBuffer in that order, and ReadImpl reads them back the
 * same way.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 玩家客户端升级取消请求
    /// </summary>
	public class CgCancelUpgradeBuilding : AbstractNetMessage
	{	
		public CgCancelUpgradeBuilding()
		{
		}
		
		public CgCancelUpgradeBuilding(long PlayerId, int Uid)
		{
			this.PlayerId = PlayerId;
			this.Uid = Uid;
		}
		
		public long PlayerId {get;set;}

		/// <summary>
		/// A 32-bit int here, unlike the 64-bit PlayerId, so each must be read with its matching
		/// width.
		/// </summary>
		public int Uid {get;set;}
		
		public override short Type {
			get { return 148; }
		}

		public override string TypeName { 
			get { return "CG_CANCEL_UPGRADE_BUILDING"; }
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
			MessageUtil.WriteInt32(buffer, Uid);
		}
		
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			Uid = MessageUtil.ReadInt32(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for another type; otherwise it returns IsEquals of a new
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgCancelUpgradeBuilding temp = obj as CgCancelUpgradeBuilding;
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
			sb.Append("CgCancelUpgradeBuilding [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("Uid = ");
			sb.Append(Uid);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
