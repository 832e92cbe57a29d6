/*
 * Stores campSize records as they are added and resolves a Level key to the first matching record
 * by linear scan, or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class campSize
/// </summary>
	public class  db_campSize_manager : db_manager_base
	{
		private readonly List<db_campSize> _db_campSizeList = new List<db_campSize> ();
        public db_campSize_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_campSizeList.Add(data as db_campSize);
		}
		
		public List<db_campSize> GetDataList()
		{
			return this._db_campSizeList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_campSize data in this._db_campSizeList)
			{
				// Key 1 matches Level 1 only when passed as an int, not as 1L.
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
