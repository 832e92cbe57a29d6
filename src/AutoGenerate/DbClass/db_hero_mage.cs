using System;

namespace AutoGenerate.DbClass
{
	public class db_hero_mage:db_base
	{

		
		/// <summary>
		/// 等级
		/// </summary>

		public int Level;
		
		/// <summary>
		/// 英雄头衔
		/// </summary>

		public AutoGenerate.Type.HeroTitle HeroTitle;
		
		/// <summary>
		/// 生命值
		/// </summary>

		public int Life;
		
		/// <summary>
		/// DPS
		/// </summary>

		public int Dps;
		
		/// <summary>
		/// 每次攻击单位伤害值
		/// </summary>

		public int DamagePerAttack;
		
		/// <summary>
		/// 每秒攻击次数
		/// </summary>

		public float AttackPerSecond;
		
		/// <summary>
		/// 赋予下一级经验
		/// </summary>

		public int Exp;
		
		/// <summary>
		/// 移动速度
		/// </summary>

		public int Speed;
		
		/// <summary>
		/// 治疗速度
		/// </summary>

		public float CuringSpeed;
		/// <summary>
		/// Stats for one hero level, keyed by Level. Exp is the experience needed for the next
		/// level. Dps is expected to match DamagePerAttack times AttackPerSecond, for example 50
		/// and 2 give 100.
		/// </summary>
		public db_hero_mage()
		{
		}
		}
}
