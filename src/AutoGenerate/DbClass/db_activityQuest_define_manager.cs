/*
 * Stores activityQuest_define records in the order added and looks one up by its Id, scanning
 * until the first match and returning null if there is none.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class activityQuest_define
/// </summary>
	public class  db_activityQuest_define_manager : db_manager_base
	{
		private readonly List<db_activityQuest_define> _db_activityQuest_defineList = new List<db_activityQuest_define> ();
        public db_activityQuest_define_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_activityQuest_defineList.Add(data as db_activityQuest_define);
		}
		
		public List<db_activityQuest_define> GetDataList()
		{
			return this._db_activityQuest_defineList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_activityQuest_define data in this._db_activityQuest_defineList)
			{
				// Id is a long, so the key must be a boxed long: 1001L matches Id 1001, but the
				// int 1001 does not.
				if(data.Id.Equals(key))
					return data;
			}
			return null;
	}
}
}
