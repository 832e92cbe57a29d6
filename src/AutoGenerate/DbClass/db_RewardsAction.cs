using System;

namespace AutoGenerate.DbClass
{
	/// <summary>
	/// One reward row keyed by ActionType. RewardNumber is the count of the named item to grant.
	/// </summary>
	public class db_RewardsAction:db_base
	{

		
		/// <summary>
		/// ID唯一标识
		/// </summary>

		public int ActionType;
		
		/// <summary>
		/// 奖励类型
		/// </summary>

		public AutoGenerate.Type.RewardType RewardActionType;
		
		/// <summary>
		/// 物品名称
		/// </summary>

		public AutoGenerate.Type.EquipName EquipmentName;
		
		/// <summary>
		/// 物品数量
		/// </summary>

		public int RewardNumber;
		/// <summary>
		/// Fields are filled after construction.
		/// </summary>
		public db_RewardsAction()
		{
		}
		}
}
