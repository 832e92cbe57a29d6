/*
 * Keeps alliance_centerSize records in insertion order and finds the first one whose Level equals
 * the key, or null when no record has that level.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class alliance_centerSize
/// </summary>
	public class  db_alliance_centerSize_manager : db_manager_base
	{
		private readonly List<db_alliance_centerSize> _db_alliance_centerSizeList = new List<db_alliance_centerSize> ();
        public db_alliance_centerSize_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_alliance_centerSizeList.Add(data as db_alliance_centerSize);
		}
		
		public List<db_alliance_centerSize> GetDataList()
		{
			return this._db_alliance_centerSizeList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_alliance_centerSize data in this._db_alliance_centerSizeList)
			{
				// Key 2 returns the first record with Level 2, while a long or string 2 does not
				// match.
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
