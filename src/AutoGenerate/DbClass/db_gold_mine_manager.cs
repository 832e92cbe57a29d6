/*
 * Holds gold_mine records as they are added and resolves a Level key to the first matching record
 * through a linear scan, or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class gold_mine
/// </summary>
	public class  db_gold_mine_manager : db_manager_base
	{
		private readonly List<db_gold_mine> _db_gold_mineList = new List<db_gold_mine> ();
        public db_gold_mine_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_gold_mineList.Add(data as db_gold_mine);
		}
		
		public List<db_gold_mine> GetDataList()
		{
			return this._db_gold_mineList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_gold_mine data in this._db_gold_mineList)
			{
				// If two records share a level, the one added first is returned.
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
