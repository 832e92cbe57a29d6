/*
 * Stores equip_drop_setting records in insertion order and resolves an ID key to the first
 * matching record by walking the list, or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class equip_drop_setting
/// </summary>
	public class  db_equip_drop_setting_manager : db_manager_base
	{
		private readonly List<db_equip_drop_setting> _db_equip_drop_settingList = new List<db_equip_drop_setting> ();
        public db_equip_drop_setting_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_equip_drop_settingList.Add(data as db_equip_drop_setting);
		}
		
		public List<db_equip_drop_setting> GetDataList()
		{
			return this._db_equip_drop_settingList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_equip_drop_setting data in this._db_equip_drop_settingList)
			{
				// ID is an int, so key 1 matches ID 1, while 1L or "1" falls through to the null
				// result.
				if(data.ID.Equals(key))
					return data;
			}
			return null;
	}
}
}
