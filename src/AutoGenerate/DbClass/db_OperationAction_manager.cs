/*
 * Stores OperationAction records in the order they are added and looks one up with a linear scan
 * that returns the first record whose ActionType equals the key.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class OperationAction
/// </summary>
	public class  db_OperationAction_manager : db_manager_base
	{
		private readonly List<db_OperationAction> _db_OperationActionList = new List<db_OperationAction> ();
        public db_OperationAction_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_OperationActionList.Add(data as db_OperationAction);
		}
		
		public List<db_OperationAction> GetDataList()
		{
			return this._db_OperationActionList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_OperationAction data in this._db_OperationActionList)
			{
				// Only a boxed int can match: key 4 finds ActionType 4, while 4L or "4" falls
				// through to null.
				if(data.ActionType.Equals(key))
					return data;
			}
			return null;
	}
}
}
