/*
 * Carries a client request to claim a quest reward: a 64-bit player id and a 32-bit QuestId.
 * WriteImpl and ReadImpl move them through a Rudp.RudpBuffer in that order.
 */
using System;
using System.Text;


namespace Message
{
    /// <summary>
    /// 玩家领取任务奖励请求
    /// </summary>
	public class CgClaimQuest : AbstractNetMessage
	{	
		public CgClaimQuest()
		{
		}
		
		public CgClaimQuest(long PlayerId, int QuestId)
		{
			this.PlayerId = PlayerId;
			this.QuestId = QuestId;
		}
		
		public long PlayerId {get;set;}

		public int QuestId {get;set;}
		
		public override short Type {
			get { return 604; }
		}

		public override string TypeName { 
			get { return "CG_CLAIM_QUEST"; }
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
			MessageUtil.WriteInt32(buffer, QuestId);
		}
		
		/// <summary>
		/// Reads the 64-bit id and then the 32-bit quest id; a different order than WriteImpl's
		/// would misread both.
		/// </summary>
		public override void ReadImpl(Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64(buffer);
			QuestId = MessageUtil.ReadInt32(buffer);
		}
		
		/// <summary>
		/// Returns false for null or for another type; otherwise it returns IsEquals of a new
		/// EqualsBuilder.
		/// </summary>
		public override bool Equals(object obj)
		{
			CgClaimQuest temp = obj as CgClaimQuest;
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
			sb.Append("CgClaimQuest [");
			sb.Append("PlayerId = ");
			sb.Append(PlayerId);
			sb.Append(", ");
			sb.Append("QuestId = ");
			sb.Append(QuestId);
			sb.Append("]");
			return sb.ToString();
		}
	}
}
