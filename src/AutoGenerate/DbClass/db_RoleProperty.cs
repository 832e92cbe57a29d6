namespace AutoGenerate.DbClass
{
	/// <summary>
	/// Role-wide settings looked up by Id. Per the field notes, the PVP search cost starts at
	/// PVPSearchCostInitial and grows by PVPSearchCostDelta.
	/// </summary>
	public class db_RoleProperty:db_base
	{

		
		/// <summary>
		/// 1
		/// </summary>

		public int Id;
		
		/// <summary>
		/// Inventory Min
		/// </summary>

		public int InventoryMin;
		
		/// <summary>
		/// Inventory Max
		/// </summary>

		public int InventoryMax;
		
		/// <summary>
		/// PVP搜索消耗初始值（虚拟币）
		/// </summary>

		public int PVPSearchCostInitial;
		
		/// <summary>
		/// PVP搜索消耗增量（虚拟币）
		/// </summary>

		public int PVPSearchCostDelta;
		
		/// <summary>
		/// 英雄经验加成 负值表示分享  正值表示加成
		/// </summary>

		public float ExpRatioHeroYield;
		
		/// <summary>
		/// 兵种经验加成 负值表示分享  正值表示加成
		/// </summary>

		public float ExpRatioSoldierYield;
		/// <summary>
		/// Fields are filled after construction.
		/// </summary>
		public db_RoleProperty()
		{
		}
		}
}
