using System;

namespace AutoGenerate.DbClass
{
	public class db_equip_property:db_base
	{

		
		/// <summary>
		/// EquipName
		/// </summary>

		public AutoGenerate.Type.EquipName EquipName;
		
		/// <summary>
		/// 图标名字
		/// </summary>

		public string IconName;
		
		/// <summary>
		/// 枚举：0-Weapon 1-Dress 2-Equipment
		/// </summary>

		public AutoGenerate.Type.EquipType EquipType;
		
		/// <summary>
		/// 英雄生命值属性
		/// </summary>

		public float HeroLife;
		
		/// <summary>
		/// 英雄生命%属性
		/// </summary>

		public float HeroLifeP;
		
		/// <summary>
		/// 英雄DPS属性
		/// </summary>

		public float HeroDps;
		
		/// <summary>
		/// 英雄DPS%属性
		/// </summary>

		public float HeroDpsP;
		
		/// <summary>
		/// 士兵生命值属性
		/// </summary>

		public float TroopLife;
		
		/// <summary>
		/// 士兵生命%属性
		/// </summary>

		public float TroopLifeP;
		
		/// <summary>
		/// 士兵DPS属性
		/// </summary>

		public float TroopDps;
		
		/// <summary>
		/// 士兵DPS%属性
		/// </summary>

		public float TroopDpsP;
		
		/// <summary>
		/// 技能光环半径
		/// </summary>

		public int HaloRange;
		
		/// <summary>
		/// 10级属性
		/// </summary>

		public int[] AddLuck;
		
		/// <summary>
		/// 装备权重
		/// </summary>

		public int Weight;
		
		/// <summary>
		/// 装备需求等级
		/// </summary>

		public int RequiredLevel;
		
		/// <summary>
		/// 掉落最小等级
		/// </summary>

		public int LevelMin;
		
		/// <summary>
		/// 掉落最大等级
		/// </summary>

		public int LevelMax;
		
		/// <summary>
		/// 装备品质
		/// </summary>

		public int Quality;
		/// <summary>
		/// Per-item stats keyed by EquipName. The P fields are percentages. The item drops only
		/// between LevelMin and LevelMax, and Quality picks a db_equip_quality_setting row.
		/// </summary>
		public db_equip_property()
		{
		}
		}
}
