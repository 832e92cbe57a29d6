/*
 * Holds activityQuestTarget_define records in the order AddDbData received them and resolves a key
 * to the first record whose int Id equals it. GetDataList returns that same list.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class activityQuestTarget_define
/// </summary>
	public class  db_activityQuestTarget_define_manager : db_manager_base
	{
		private readonly List<db_activityQuestTarget_define> _db_activityQuestTarget_defineList = new List<db_activityQuestTarget_define> ();
        public db_activityQuestTarget_define_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_activityQuestTarget_defineList.Add(data as db_activityQuestTarget_define);
		}
		
		public List<db_activityQuestTarget_define> GetDataList()
		{
			return this._db_activityQuestTarget_defineList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_activityQuestTarget_define data in this._db_activityQuestTarget_defineList)
			{
				// If two records share an Id, the loop returns the one added earlier.
				if(data.Id.Equals(key))
					return data;
			}
			return null;
	}
}
}
