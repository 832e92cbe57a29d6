namespace AutoGenerate.DbClass
{
	/// <summary>
	/// Stats for one alliance center level, keyed by Level. Upgrading costs gold and needs the main
	/// building at MainBuildingLv.
	/// </summary>
	public class db_alliance_center:db_base
	{

		
		/// <summary>
		/// 等级
		/// </summary>

		public int Level;
		
		/// <summary>
		/// 血量
		/// </summary>

		public int Hitpoints;
		
		/// <summary>
		/// 升级消耗金币
		/// </summary>

		public int UpgradingCostGold;
		
		/// <summary>
		/// 升级时间
		/// </summary>

		public int UpgradingTime;
		
		/// <summary>
		/// 主城等级限制
		/// </summary>

		public int MainBuildingLv;
		
		/// <summary>
		/// 金币容量
		/// </summary>

		public int GoldCapacity;
		
		/// <summary>
		/// 圣水容量
		/// </summary>

		public int ManaCapacity;
		
		/// <summary>
		/// 兵营可部署上限
		/// </summary>

		public int TroopCapacity;
		
		/// <summary>
		/// 赋予经验
		/// </summary>

		public int Exp;
		/// <summary>
		/// Fields are filled after construction.
		/// </summary>
		public db_alliance_center()
		{
		}
		}
}
