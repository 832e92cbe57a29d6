/*
 * Holds camp records in insertion order and returns the first one whose Level equals the key, or
 * null if none does.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class camp
/// </summary>
	public class  db_camp_manager : db_manager_base
	{
		private readonly List<db_camp> _db_campList = new List<db_camp> ();
        public db_camp_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_campList.Add(data as db_camp);
		}
		
		public List<db_camp> GetDataList()
		{
			// Callers get the stored list itself, not a copy.
			return this._db_campList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_camp data in this._db_campList)
			{
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
