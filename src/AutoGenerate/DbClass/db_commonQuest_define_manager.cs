/*
 * Holds commonQuest_define records in insertion order and looks one up by its int Id, returning
 * the first match or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class commonQuest_define
/// </summary>
	public class  db_commonQuest_define_manager : db_manager_base
	{
		private readonly List<db_commonQuest_define> _db_commonQuest_defineList = new List<db_commonQuest_define> ();
        public db_commonQuest_define_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_commonQuest_defineList.Add(data as db_commonQuest_define);
		}
		
		public List<db_commonQuest_define> GetDataList()
		{
			return this._db_commonQuest_defineList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_commonQuest_define data in this._db_commonQuest_defineList)
			{
				// Unlike the activity quest table, Id here is an int, so an int key such as 5
				// matches and 5L does not.
				if(data.Id.Equals(key))
					return data;
			}
			return null;
	}
}
}
