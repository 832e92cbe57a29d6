namespace AutoGenerate.DbClass
{
	public class db_gold_mine:db_base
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
		/// 每小时产量
		/// </summary>

		public int ResourcePerHour;
		
		/// <summary>
		/// 金币容量
		/// </summary>

		public int GoldCapacity;
		
		/// <summary>
		/// 主城等级限制
		/// </summary>

		public int MainBuildingLv;
		
		/// <summary>
		/// 赋予经验
		/// </summary>

		public int Exp;
		/// <summary>
		/// Stats for one gold mine level. The mine yields ResourcePerHour, so 600 per hour gives 10
		/// a minute, and it holds up to GoldCapacity.
		/// </summary>
		public db_gold_mine()
		{
		}
		}
}
