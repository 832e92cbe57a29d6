/*
 * Holds RoleProperty records as they are added and finds one by comparing each Id with the key,
 * returning the first match.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class RoleProperty
/// </summary>
	public class  db_RoleProperty_manager : db_manager_base
	{
		private readonly List<db_RoleProperty> _db_RolePropertyList = new List<db_RoleProperty> ();
        public db_RoleProperty_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_RolePropertyList.Add(data as db_RoleProperty);
		}
		
		public List<db_RoleProperty> GetDataList()
		{
			// The stored list itself is returned, so callers that add or remove entries change
			// what later lookups see.
			return this._db_RolePropertyList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_RoleProperty data in this._db_RolePropertyList)
			{
				if(data.Id.Equals(key))
					return data;
			}
			return null;
	}
}
}
