/*
 * Keeps gold_mineSize records in insertion order and returns the first one whose Level equals the
 * key, or null when none does.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class gold_mineSize
/// </summary>
	public class  db_gold_mineSize_manager : db_manager_base
	{
		private readonly List<db_gold_mineSize> _db_gold_mineSizeList = new List<db_gold_mineSize> ();
        public db_gold_mineSize_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_gold_mineSizeList.Add(data as db_gold_mineSize);
		}
		
		public List<db_gold_mineSize> GetDataList()
		{
			return this._db_gold_mineSizeList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_gold_mineSize data in this._db_gold_mineSizeList)
			{
				// Level is an int, so key 4 matches but 4L or 4.0 does not.
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
