using System;

namespace AutoGenerate.DbClass
{
	/// <summary>
	/// Static data per building type, keyed by BuildingType. BulletName points to a
	/// db_bullet_settings row, and CostType says which resource BuildingCost is paid in. BuildSize
	/// and BlockSize are grid sizes.
	/// </summary>
	public class db_building_defines:db_base
	{

		
		/// <summary>
		/// BuildingType
		/// </summary>

		public AutoGenerate.Type.BuildingType BuildingType;
		
		/// <summary>
		/// Sort
		/// </summary>

		public AutoGenerate.Type.BuildingSort Sort;
		
		/// <summary>
		/// BuildSize
		/// </summary>

		public int BuildSize;
		
		/// <summary>
		/// BlockSize
		/// </summary>

		public int BlockSize;
		
		/// <summary>
		/// AnimationBaseName
		/// </summary>

		public string AnimationBaseName;
		
		/// <summary>
		/// RepairSpeed
		/// </summary>

		public int RepairSpeed;
		
		/// <summary>
		/// Target
		/// </summary>

		public AutoGenerate.Type.Favorite Target;
		
		/// <summary>
		/// BulletName
		/// </summary>

		public AutoGenerate.Type.BulletName BulletName;
		
		/// <summary>
		/// 建造初始消耗
		/// </summary>

		public int BuildingCost;
		
		/// <summary>
		/// 建造消耗类型
		/// </summary>

		public AutoGenerate.Type.CostType CostType;
		
		/// <summary>
		/// 建造时间
		/// </summary>

		public int BuildingTime;
		
		/// <summary>
		/// StoreOrder
		/// </summary>

		public int StoreOrder;
		/// <summary>
		/// Fields are filled after construction.
		/// </summary>
		public db_building_defines()
		{
		}
		}
}
