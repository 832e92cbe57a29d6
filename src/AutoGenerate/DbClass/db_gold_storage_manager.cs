/*
 * Keeps gold_storage records in insertion order and finds the first record whose Level equals the
 * key, or null when that level is absent.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class gold_storage
/// </summary>
	public class  db_gold_storage_manager : db_manager_base
	{
		private readonly List<db_gold_storage> _db_gold_storageList = new List<db_gold_storage> ();
        public db_gold_storage_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_gold_storageList.Add(data as db_gold_storage);
		}
		
		public List<db_gold_storage> GetDataList()
		{
			return this._db_gold_storageList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_gold_storage data in this._db_gold_storageList)
			{
				// Only a boxed int key can equal the int Level, so other numeric types never
				// match.
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
