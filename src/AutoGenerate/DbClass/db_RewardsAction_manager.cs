/*
 * Keeps RewardsAction records in insertion order. Lookups walk the list and return the first
 * record with a matching ActionType, so when ActionType repeats, the earliest added record wins.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class RewardsAction
/// </summary>
	public class  db_RewardsAction_manager : db_manager_base
	{
		private readonly List<db_RewardsAction> _db_RewardsActionList = new List<db_RewardsAction> ();
        public db_RewardsAction_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_RewardsActionList.Add(data as db_RewardsAction);
		}
		
		public List<db_RewardsAction> GetDataList()
		{
			return this._db_RewardsActionList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_RewardsAction data in this._db_RewardsActionList)
			{
				if(data.ActionType.Equals(key))
					return data;
			}
			// Reached when no record matches, including for any key that is not a boxed int.
			return null;
	}
}
}
