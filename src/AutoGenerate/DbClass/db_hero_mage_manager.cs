/*
 * Stores hero_mage records in insertion order and resolves a Level key to the first matching
 * record, returning null if none has it.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class hero_mage
/// </summary>
	public class  db_hero_mage_manager : db_manager_base
	{
		private readonly List<db_hero_mage> _db_hero_mageList = new List<db_hero_mage> ();
        public db_hero_mage_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_hero_mageList.Add(data as db_hero_mage);
		}
		
		public List<db_hero_mage> GetDataList()
		{
			return this._db_hero_mageList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_hero_mage data in this._db_hero_mageList)
			{
				// When levels repeat, the earliest added record wins, since the loop returns on
				// its first hit.
				if(data.Level.Equals(key))
					return data;
			}
			return null;
	}
}
}
