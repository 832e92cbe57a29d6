using System;

namespace AutoGenerate.DbClass
{
/// <summary>
/// 装备掉落规则表
/// </summary>
	public class db_equip_drop_rule:db_base
	{

		
		/// <summary>
		/// ID
		/// </summary>

		public int ID;
		
		/// <summary>
		/// 枚举：0-Weapon 1-Dress 2-Equipment
		/// </summary>

		public AutoGenerate.Type.EquipType EquipType;
		
		/// <summary>
		/// 大组内权重
		/// </summary>

		public int Weight;
		
		/// <summary>
		/// 小组号1,2,3,4  表示[1,1] [2,2] [2,3] [3,4] 装备集合
		/// </summary>

		public int SubGroup;
		
		/// <summary>
		/// 大组号1,2,3  表示[1,1] [2,3] [3,4] 装备集合
		/// </summary>

		public int Group;
		/// <summary>
		/// A drop rule keyed by ID. Weight is relative within its Group, and SubGroup picks a
		/// smaller equipment set inside that group.
		/// </summary>
		public db_equip_drop_rule()
		{
		}
		}
}
