using System;

namespace AutoGenerate.DbClass
{
	/// <summary>
	/// The Id is a long, as are NextQuests. Targets hold int ids of activityQuestTarget rows.
	/// BonusSoldierTypes and BonusSoldierNums pair by index, so both need the same length. The
	/// quest is open only between MainBuildingLvLimitMin and MainBuildingLvLimitMax.
	/// </summary>
	public class db_activityQuest_define:db_base
	{

		
		/// <summary>
		/// 任务ID，每个任务的唯一标识符
		/// </summary>

		public long Id;
		
		/// <summary>
		/// False
		/// </summary>

		public bool Activation;
		
		/// <summary>
		/// 日常任务分组
		/// </summary>

		public AutoGenerate.Type.QuestSortType QuestSortType;
		
		/// <summary>
		/// 活动-开始时间  05.10-10.00
		/// </summary>

		public string StartTime;
		
		/// <summary>
		/// 活动-结束时间  05.20-21.00
		/// </summary>

		public int PeriodTime;
		
		/// <summary>
		/// 重复次数
		/// </summary>

		public int RepeatNum;
		
		/// <summary>
		/// 主城等级最小限制
		/// </summary>

		public int MainBuildingLvLimitMin;
		
		/// <summary>
		/// 主城等级最大限制
		/// </summary>

		public int MainBuildingLvLimitMax;
		
		/// <summary>
		/// 每日任务达成条件
		/// </summary>

		public int[] Targets;
		
		/// <summary>
		/// 该任务的解锁任务
		/// </summary>

		public long[] NextQuests;
		
		/// <summary>
		/// 任务奖励金币
		/// </summary>

		public int BonusGold;
		
		/// <summary>
		/// 任务奖励圣水
		/// </summary>

		public int BonusEnergy;
		
		/// <summary>
		/// 任务奖励水晶
		/// </summary>

		public int BonusCrystal;
		
		/// <summary>
		/// 任务奖励兵种（兵种_数量）
		/// </summary>

		public int[] BonusSoldierTypes;
		
		/// <summary>
		/// 任务奖励兵种（兵种_数量）
		/// </summary>

		public int[] BonusSoldierNums;
		
		/// <summary>
		/// 任务标题
		/// </summary>

		public string TitleId;
		
		/// <summary>
		/// 任务描述
		/// </summary>

		public string DescriptionId;
		/// <summary>
		/// Fields are filled after construction, so the arrays stay null until loaded.
		/// </summary>
		public db_activityQuest_define()
		{
		}
		}
}
