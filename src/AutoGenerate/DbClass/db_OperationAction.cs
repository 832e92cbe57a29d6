using System;

namespace AutoGenerate.DbClass
{
	/// <summary>
	/// One row per operation, keyed by the int ActionType. The cost fields give the gold, mana,
	/// population and health spent, and Unit1 to Unit4 name the related units.
	/// </summary>
	public class db_OperationAction:db_base
	{

		
		/// <summary>
		/// 类型
		/// </summary>

		public int ActionType;
		
		/// <summary>
		/// 枚举:0-Barracks用于训练;1-Camp用于训练;2-ShieldGenerator用于训练;3-Hital用于维修;4-BarracksKillArmy
		/// </summary>

		public AutoGenerate.Type.OperationActionType OperationActionType;
		
		/// <summary>
		/// 需要消耗的金币数量
		/// </summary>

		public int GoldSpend;
		
		/// <summary>
		/// 需要消耗的圣水数量
		/// </summary>

		public int ManaSpend;
		
		/// <summary>
		/// 需要消耗的人口数量
		/// </summary>

		public int PopulationSpend;
		
		/// <summary>
		/// 需要消耗的生命值数量
		/// </summary>

		public int HealthSpend;
		
		/// <summary>
		/// 相关单位1
		/// </summary>

		public AutoGenerate.Type.Unit Unit1;
		
		/// <summary>
		/// 相关单位2
		/// </summary>

		public AutoGenerate.Type.Unit Unit2;
		
		/// <summary>
		/// 相关单位3
		/// </summary>

		public AutoGenerate.Type.Unit Unit3;
		
		/// <summary>
		/// 相关单位4
		/// </summary>

		public AutoGenerate.Type.Unit Unit4;
		/// <summary>
		/// Fields are filled after construction, so a fresh row holds zeros and default enum
		/// values.
		/// </summary>
		public db_OperationAction()
		{
		}
		}
}
