using System;

namespace AutoGenerate.DbClass
{
	/// <summary>
	/// Keyed by its AchievementType Id. TriggerType and RequirementType choose the event to check,
	/// and CompareType with CompareValue decide completion. Two reward pairs are granted, each type
	/// with its count.
	/// </summary>
	public class db_achievement_define:db_base
	{

		
		/// <summary>
		/// 成就唯一ID
		/// </summary>

		public AutoGenerate.Type.AchievementType Id;
		
		/// <summary>
		/// 成就分组ID
		/// </summary>

		public int GroupId;
		
		/// <summary>
		/// point值
		/// </summary>

		public int PointValue;
		
		/// <summary>
		/// 奖励类型1
		/// </summary>

		public AutoGenerate.Type.RewardType RewardType1;
		
		/// <summary>
		/// 奖励数量1
		/// </summary>

		public int RewardNum1;
		
		/// <summary>
		/// 奖励类型2
		/// </summary>

		public AutoGenerate.Type.RewardType RewardType2;
		
		/// <summary>
		/// 奖励数量2
		/// </summary>

		public int RewardNum2;
		
		/// <summary>
		/// 内部触发事件类型
		/// </summary>

		public AutoGenerate.Type.TriggerType TriggerType;
		
		/// <summary>
		/// 成就触发判定条件
		/// </summary>

		public string RequirementType;
		
		/// <summary>
		/// 判定条件比较符
		/// </summary>

		public AutoGenerate.Type.CompareType CompareType;
		
		/// <summary>
		/// 判定条件目标值
		/// </summary>

		public int CompareValue;
		
		/// <summary>
		/// 达成后开启的称号ID
		/// </summary>

		public int UnlockTitleId;
		/// <summary>
		/// Fields are filled after construction.
		/// </summary>
		public db_achievement_define()
		{
		}
		}
}
