/*
 * Holds auto_shield records in insertion order and finds the first one whose DamagePercent equals
 * the key, returning null if none does.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class auto_shield
/// </summary>
	public class  db_auto_shield_manager : db_manager_base
	{
		private readonly List<db_auto_shield> _db_auto_shieldList = new List<db_auto_shield> ();
        public db_auto_shield_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_auto_shieldList.Add(data as db_auto_shield);
		}
		
		public List<db_auto_shield> GetDataList()
		{
			return this._db_auto_shieldList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_auto_shield data in this._db_auto_shieldList)
			{
				// Float.Equals(object) needs a boxed float and exact equality, so 0.5f matches but
				// the double 0.5 does not.
				if(data.DamagePercent.Equals(key))
					return data;
			}
			return null;
	}
}
}
