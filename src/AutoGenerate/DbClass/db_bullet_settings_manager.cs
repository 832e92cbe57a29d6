/*
 * Keeps bullet_settings records in the order added and looks up the first one whose BulletName
 * equals the key, returning null if none matches.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class bullet_settings
/// </summary>
	public class  db_bullet_settings_manager : db_manager_base
	{
		private readonly List<db_bullet_settings> _db_bullet_settingsList = new List<db_bullet_settings> ();
        public db_bullet_settings_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_bullet_settingsList.Add(data as db_bullet_settings);
		}
		
		public List<db_bullet_settings> GetDataList()
		{
			return this._db_bullet_settingsList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_bullet_settings data in this._db_bullet_settingsList)
			{
				// BulletName is an enum, so a key of any other type, such as a string name, never
				// matches.
				if(data.BulletName.Equals(key))
					return data;
			}
			return null;
	}
}
}
