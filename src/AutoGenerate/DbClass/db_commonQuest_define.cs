using System;

namespace AutoGenerate.DbClass
{
	/// <summary>
	/// Targets and NextQuests hold int ids. BonusSoldierTypes and BonusSoldierNums pair by index,
	/// so both need the same length. The quest counts only while Activation is true.
	/// </summary>
	public class db_commonQuest_define:db_base
	{

		
		/// <summary>
		/// 任务ID，每个任务的唯一标识符
		/// </summary>

		public int Id;
		
		/// <summary>
		/// 任务是否激活；如果为true，则该任务处于活动状态
		/// </summary>

		public bool Activation;
		
		/// <summary>
		/// 任务分组
		/// </summary>

		public AutoGenerate.Type.QuestSortType QuestSortType;
		
		/// <summary>
		/// 每日任务达成条件
		/// </summary>

		public int[] Targets;
		
		/// <summary>
		/// 该任务的解锁任务
		/// </summary>

		public int[] NextQuests;
		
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
		public db_commonQuest_define()
		{
		}
		}
}
