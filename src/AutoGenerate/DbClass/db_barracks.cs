namespace AutoGenerate.DbClass
{
	/// <summary>
	/// Stats for one barracks level. Upgrading costs mana, UpgradingTime is in seconds, and
	/// MainBuildingLv sets the required main building level.
	/// </summary>
	public class db_barracks:db_base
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
		/// 队列长度
		/// </summary>

		public int QueueLength;
		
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
		public db_barracks()
		{
		}
		}
}
