namespace AutoGenerate.DbClass
{
	/// <summary>
	/// Stats for one camp level. Upgrading costs mana, UpgradingTime is in seconds, and
	/// TroopCapacity is the troop space the camp gives.
	/// </summary>
	public class db_camp:db_base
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
		/// 升级消耗圣水
		/// </summary>

		public int UpgradingCostMana;
		
		/// <summary>
		/// 升级时间，单位为s
		/// </summary>

		public int UpgradingTime;
		
		/// <summary>
		/// 兵种容量
		/// </summary>

		public int TroopCapacity;
		
		/// <summary>
		/// 主城等级限制
		/// </summary>

		public int MainBuildingLv;
		
		/// <summary>
		/// 赋予经验
		/// </summary>

		public int Exp;
		/// <summary>
		/// Fields are filled after construction.
		/// </summary>
		public db_camp()
		{
		}
		}
}
