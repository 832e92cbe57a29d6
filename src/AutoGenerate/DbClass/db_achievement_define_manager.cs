/*
 * Keeps achievement_define records in insertion order and finds one by its Id, an AchievementType
 * enum value, returning the first match or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class achievement_define
/// </summary>
	public class  db_achievement_define_manager : db_manager_base
	{
		private readonly List<db_achievement_define> _db_achievement_defineList = new List<db_achievement_define> ();
        public db_achievement_define_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_achievement_defineList.Add(data as db_achievement_define);
		}
		
		public List<db_achievement_define> GetDataList()
		{
			return this._db_achievement_defineList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_achievement_define data in this._db_achievement_defineList)
			{
				// The key must be boxed as AchievementType itself; passing the enum's numeric
				// value as an int finds nothing.
				if(data.Id.Equals(key))
					return data;
			}
			return null;
	}
}
}
