/*
 * Keeps equip_drop_rule records as they are added and finds the first whose ID equals the key,
 * returning null when none matches.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class equip_drop_rule
/// </summary>
	public class  db_equip_drop_rule_manager : db_manager_base
	{
		private readonly List<db_equip_drop_rule> _db_equip_drop_ruleList = new List<db_equip_drop_rule> ();
        public db_equip_drop_rule_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_equip_drop_ruleList.Add(data as db_equip_drop_rule);
		}
		
		public List<db_equip_drop_rule> GetDataList()
		{
			// Returns the live list, so a caller that iterates it later also sees records added
			// after the call.
			return this._db_equip_drop_ruleList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_equip_drop_rule data in this._db_equip_drop_ruleList)
			{
				if(data.ID.Equals(key))
					return data;
			}
			return null;
	}
}
}
