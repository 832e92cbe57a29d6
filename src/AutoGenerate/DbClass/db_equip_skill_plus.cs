using System;

namespace AutoGenerate.DbClass
{
/// <summary>
/// 装备与技能兼容关系
/// </summary>
	public class db_equip_skill_plus:db_base
	{

		
		/// <summary>
		/// 对应装备
		/// </summary>

		public AutoGenerate.Type.EquipName EquipName;
		
		/// <summary>
		/// 技能+1ID
		/// </summary>

		public int ID;
		
		/// <summary>
		/// 对应技能
		/// </summary>

		public AutoGenerate.Type.HeroSkill EquipAffectHeroSkill;
		
		/// <summary>
		/// 技能伤害
		/// </summary>

		public float[] Damage;
		
		/// <summary>
		/// 技能数量
		/// </summary>

		public int Number;
		
		/// <summary>
		/// Duration
		/// </summary>

		public int Duration;
		
		/// <summary>
		/// 施放距离
		/// </summary>

		public int CastDistance;
		
		/// <summary>
		/// Amount
		/// </summary>

		public int Amount;
		/// <summary>
		/// Skill boost rows grouped by EquipName. ID is unique and is the key for GeDbByKey.
		/// </summary>
		public db_equip_skill_plus()
		{
		}
		}
}
