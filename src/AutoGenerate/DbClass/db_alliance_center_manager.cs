/*
 * Holds alliance_center records as they are added and looks one up by Level with a linear scan,
 * returning the first match or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class alliance_center
/// </summary>
	public class  db_alliance_center_manager : db_manager_base
	{
		private readonly List<db_alliance_center> _db_alliance_centerList = new List<db_alliance_center> ();
        public db_alliance_center_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_alliance_centerList.Add(data as db_alliance_center);
		}
		
		public List<db_alliance_center> GetDataList()
		{
			// The returned list is the one the manager stores, so changes made through it affect
			// later lookups.
			return this._db_alliance_centerList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_alliance_center data in this._db_alliance_centerList)
			{
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
