/*
 * Carries a client request to claim an activity reward: a 64-bit player id and a 32-bit Id.
 * WriteImpl and ReadImpl move them through a Rudp.RudpBuffer in that order.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 玩家领取活动奖励请求
    /// </summary>
	public class CgClaimActivityBonus : AbstractNetMessage
	{	
		public CgClaimActivityBonus()
		{
		}
		
		public CgClaimActivityBonus(long PlayerId, int Id)
		{
			this.PlayerId = PlayerId;
			this.Id = Id;
		}
		
		public long PlayerId {get;set;}

		/// <summary>
		/// A 32-bit id, written after the 64-bit PlayerId.
		/// </summary>
		public int Id {get;set;}
		
		public override short Type {
			get { return 856; }
		}

		public override string TypeName { 
			get { return "CG_CLAIM_ACTIVITY_BONUS"; }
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
			MessageUtil.WriteInt32(buffer, Id);
		}
		
		/// <summary>
		/// Mirrors WriteImpl: PlayerId first, then Id.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			Id = MessageUtil.ReadInt32(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for another type; otherwise the result is IsEquals of a new
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgClaimActivityBonus temp = obj as CgClaimActivityBonus;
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
			sb.Append("CgClaimActivityBonus [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("Id = ");
			sb.Append(Id);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
