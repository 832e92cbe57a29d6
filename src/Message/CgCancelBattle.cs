/*
 * Carries a client request to cancel an attack: a player id, the 64-bit DisarmUid and a 16-bit
 * battle id. WriteImpl and ReadImpl move these through a Rudp.RudpBuffer in exactly that order.
 * Going by its summary, the request applies before the attack starts.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 客户端发送取消攻击的请求, 在攻击开始之前都可以取消
    /// </summary>
	public class CgCancelBattle : AbstractNetMessage
	{	
		public CgCancelBattle()
		{
		}
		
		public CgCancelBattle(long PlayerId, long DisarmUid, short BattleId)
		{
			this.PlayerId = PlayerId;
			this.DisarmUid = DisarmUid;
			this.BattleId = BattleId;
		}
		
		public long PlayerId {get;set;}

		public long DisarmUid {get;set;}

		/// <summary>
		/// A 16-bit value, written with WriteInt16 just as the attack-operation message writes its
		/// BattleId.
		/// </summary>
		public short BattleId {get;set;}
		
		public override short Type {
			get { return 221; }
		}

		public override string TypeName { 
			get { return "CG_CANCEL_BATTLE"; }
		}
		
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}
		
		/// <summary>
		/// PlayerId and DisarmUid are both 64-bit, so swapping them here without swapping them in
		/// ReadImpl would still parse but would exchange the two ids.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteInt64(buffer, DisarmUid);
			MessageUtil.WriteInt16(buffer, BattleId);
		}
		
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			DisarmUid = MessageUtil.ReadInt64(buffer);
			BattleId = MessageUtil.ReadInt16(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for another type; otherwise the result is IsEquals of a new
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgCancelBattle temp = obj as CgCancelBattle;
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
			sb.Append("CgCancelBattle [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("DisarmUid = ");
			sb.Append(DisarmUid);
			sb.Append(", ");
			sb.Append("BattleId = ");
			sb.Append(BattleId);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
