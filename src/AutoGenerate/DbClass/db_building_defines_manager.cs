/*
 * Holds building_defines records and finds one by its BuildingType enum value, scanning in
 * insertion order and returning the first match or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class building_defines
/// </summary>
	public class  db_building_defines_manager : db_manager_base
	{
		private readonly List<db_building_defines> _db_building_definesList = new List<db_building_defines> ();
        public db_building_defines_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_building_definesList.Add(data as db_building_defines);
		}
		
		public List<db_building_defines> GetDataList()
		{
			return this._db_building_definesList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_building_defines data in this._db_building_definesList)
			{
				// The key must be a boxed BuildingType; an int holding the same numeric value does
				// not compare equal.
				if(data.BuildingType.Equals(key))
					return data;
			}
			return null;
	}
}
}
