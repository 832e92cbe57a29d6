/*
 * Carries a client request to claim an activity quest: a 64-bit player id and a 64-bit InstId.
 * WriteImpl writes them into a Rudp.RudpBuffer in that order, and ReadImpl reads them back the
 * same way.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 玩家领取活动任务请求
    /// </summary>
	public class CgClaimActivityQuest : AbstractNetMessage
	{	
		public CgClaimActivityQuest()
		{
		}
		
		public CgClaimActivityQuest(long PlayerId, long InstId)
		{
			this.PlayerId = PlayerId;
			this.InstId = InstId;
		}
		
		public long PlayerId {get;set;}

		public long InstId {get;set;}
		
		public override short Type {
			get { return 654; }
		}

		public override string TypeName { 
			get { return "CG_CLAIM_ACTIVITY_QUEST"; }
		}
		
		/// <summary>
		/// Every call throws ArgumentException naming the requested type.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new System.ArgumentException("local " + type + "'s class does not exist");
		}
		
		/// <summary>
		/// Both fields are 64-bit, so swapping them here without swapping them in ReadImpl would
		/// still parse but would exchange the player id and InstId.
		/// </summary>
		public override void WriteImpl(Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt64(buffer, PlayerId);
			MessageUtil.WriteInt64(buffer, InstId);
		}
		
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			InstId = MessageUtil.ReadInt64(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for another type; otherwise it returns IsEquals of a new
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgClaimActivityQuest temp = obj as CgClaimActivityQuest;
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
			sb.Append("CgClaimActivityQuest [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("InstId = ");
			sb.Append(InstId);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
