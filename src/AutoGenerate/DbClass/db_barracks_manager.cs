/*
 * Stores barracks records in insertion order. GeDbByKey walks the list and returns the first
 * record whose Level equals the key, or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class barracks
/// </summary>
	public class  db_barracks_manager : db_manager_base
	{
		private readonly List<db_barracks> _db_barracksList = new List<db_barracks> ();
        public db_barracks_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_barracksList.Add(data as db_barracks);
		}
		
		public List<db_barracks> GetDataList()
		{
			return this._db_barracksList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_barracks data in this._db_barracksList)
			{
				// When levels repeat, the earliest added record wins, because the loop returns on
				// its first hit.
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
