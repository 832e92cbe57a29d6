/*
 * Keeps barracksSize records as they are added and returns the first one whose Level equals the
 * key, or null when no record has it.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class barracksSize
/// </summary>
	public class  db_barracksSize_manager : db_manager_base
	{
		private readonly List<db_barracksSize> _db_barracksSizeList = new List<db_barracksSize> ();
        public db_barracksSize_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_barracksSizeList.Add(data as db_barracksSize);
		}
		
		public List<db_barracksSize> GetDataList()
		{
			return this._db_barracksSizeList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_barracksSize data in this._db_barracksSizeList)
			{
				// Level is an int, so only a boxed int key can match.
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
