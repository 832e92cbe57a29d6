/*
 * Holds heavy_trap records as they are added and returns the first one whose Level equals the key
 * by scanning the list, or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class heavy_trap
/// </summary>
	public class  db_heavy_trap_manager : db_manager_base
	{
		private readonly List<db_heavy_trap> _db_heavy_trapList = new List<db_heavy_trap> ();
        public db_heavy_trap_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_heavy_trapList.Add(data as db_heavy_trap);
		}
		
		public List<db_heavy_trap> GetDataList()
		{
			return this._db_heavy_trapList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_heavy_trap data in this._db_heavy_trapList)
			{
				// Key 2 matches Level 2 only when passed as an int; 2L misses.
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
