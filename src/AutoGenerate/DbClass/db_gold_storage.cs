namespace AutoGenerate.DbClass
{
	public class db_gold_storage:db_base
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
		/// Stats for one gold storage level. Upgrading costs mana, UpgradingTime is in seconds, and
		/// GoldCapacity is the most it stores.
		/// </summary>
		public db_gold_storage()
		{
		}
		}
}
