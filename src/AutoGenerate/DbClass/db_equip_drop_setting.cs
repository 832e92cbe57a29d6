namespace AutoGenerate.DbClass
{
/// <summary>
/// 装备掉落规则表
/// </summary>
	public class db_equip_drop_setting:db_base
	{

		
		/// <summary>
		/// ID
		/// </summary>

		public int ID;
		
		/// <summary>
		/// 幸运掉装备概率0-1000 如333表示33.3%概率
		/// </summary>

		public int RateLuckMax;
		
		/// <summary>
		/// 幸运掉小组装备概率0-1000 如333表示33.3%概率
		/// </summary>

		public int LevelRange;
		
		/// <summary>
		/// 掉高等级概率增量上限0-1000  如333表示33.3%概率
		/// </summary>

		public int RangeBUpMax;
		
		/// <summary>
		/// 掉低等级概率增量下限0-1000 如333表示33.3%概率
		/// </summary>

		public int RangeBDownMin;
		
		/// <summary>
		/// 装备权重调整值（经过运算的权重+weightAdjust）
		/// </summary>

		public int RangeCAdjust;
		
		/// <summary>
		/// 掉装备最高等级
		/// </summary>

		public int LevelLimitMax;
		/// <summary>
		/// Rate fields are in thousandths, from 0 to 1000, so 333 means 33.3 percent. RangeCAdjust
		/// is added to the computed weight.
		/// </summary>
		public db_equip_drop_setting()
		{
		}
		}
}
