namespace AutoGenerate.DbClass
{
/// <summary>
/// ！All value of Drop or Quality Value should be positive！
/// </summary>
	public class db_equip_quality_setting:db_base
	{

		
		/// <summary>
		/// 装备品质
		/// </summary>

		public int Quality;
		
		/// <summary>
		/// 乘数系数
		/// </summary>

		public float xHeroLife;
		
		/// <summary>
		/// 乘数系数
		/// </summary>

		public float xHeroLifeP;
		
		/// <summary>
		/// 乘数系数
		/// </summary>

		public float xHeroDps;
		
		/// <summary>
		/// 乘数系数
		/// </summary>

		public float xHeroDpsP;
		
		/// <summary>
		/// 乘数系数
		/// </summary>

		public float xTroopLife;
		
		/// <summary>
		/// 乘数系数
		/// </summary>

		public float xTroopLifeP;
		
		/// <summary>
		/// 乘数系数
		/// </summary>

		public float xTroopDps;
		
		/// <summary>
		/// 乘数系数
		/// </summary>

		public float xTroopDpsP;
		/// <summary>
		/// Per its class note, every value should be positive. Each x field multiplies the matching
		/// stat of db_equip_property for this Quality.
		/// </summary>
		public db_equip_quality_setting()
		{
		}
		}
}
