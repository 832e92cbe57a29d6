using System;

namespace AutoGenerate.DbClass
{
	public class db_heavy_trap:db_base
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
		/// 升级时间，单位为s
		/// </summary>

		public int UpgradingTime;
		
		/// <summary>
		/// 主城等级限制
		/// </summary>

		public int MainBuildingLv;
		
		/// <summary>
		/// 优先级
		/// </summary>

		public AutoGenerate.Type.TargetType TargetType;
		
		/// <summary>
		/// 伤害类型
		/// </summary>

		public AutoGenerate.Type.DamageType DamageType;
		
		/// <summary>
		/// DPS
		/// </summary>

		public int Damage;
		
		/// <summary>
		/// 范围
		/// </summary>

		public int Range;
		
		/// <summary>
		/// 作用半径
		/// </summary>

		public float Radius;
		
		/// <summary>
		/// 启动伤害延时
		/// </summary>

		public float Delay;
		
		/// <summary>
		/// 攻击最大数量
		/// </summary>

		public int AoeLimit;
		
		/// <summary>
		/// 赋予经验
		/// </summary>

		public int Exp;
		/// <summary>
		/// Stats for one trap level, keyed by Level. Damage is DPS, applied inside Radius after a
		/// Delay, to at most AoeLimit targets, and the upgrade is paid in gold.
		/// </summary>
		public db_heavy_trap()
		{
		}
		}
}
