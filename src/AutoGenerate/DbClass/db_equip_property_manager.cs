/*
 * Holds equip_property records and finds one by its EquipName enum value, returning the first
 * matching record in insertion order, or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class equip_property
/// </summary>
	public class  db_equip_property_manager : db_manager_base
	{
		private readonly List<db_equip_property> _db_equip_propertyList = new List<db_equip_property> ();
        public db_equip_property_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_equip_propertyList.Add(data as db_equip_property);
		}
		
		public List<db_equip_property> GetDataList()
		{
			return this._db_equip_propertyList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_equip_property data in this._db_equip_propertyList)
			{
				// The key must be a boxed EquipName; its integer value alone does not match.
				if(data.EquipName.Equals(key))
					return data;
			}
			return null;
	}
}
}
