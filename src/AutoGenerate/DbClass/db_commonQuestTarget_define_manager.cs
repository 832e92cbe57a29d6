/*
 * Keeps commonQuestTarget_define records in the order AddDbData receives them. GeDbByKey scans for
 * the first int Id equal to the key, and GetDataList exposes the stored list.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class commonQuestTarget_define
/// </summary>
	public class  db_commonQuestTarget_define_manager : db_manager_base
	{
		private readonly List<db_commonQuestTarget_define> _db_commonQuestTarget_defineList = new List<db_commonQuestTarget_define> ();
        public db_commonQuestTarget_define_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_commonQuestTarget_defineList.Add(data as db_commonQuestTarget_define);
		}
		
		public List<db_commonQuestTarget_define> GetDataList()
		{
			return this._db_commonQuestTarget_defineList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_commonQuestTarget_define data in this._db_commonQuestTarget_defineList)
			{
				// A key boxed as any type other than int, such as 12L, finds nothing, and the
				// method returns null.
				if(data.Id.Equals(key))
					return data;
			}
			return null;
	}
}
}
