/*
 * Stores db_troop_settings rows and, unlike the level-keyed troop managers, looks them up by
 * TroopName, returning the first row whose TroopName equals the key.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_troop_settings_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_troop_settings> _db_troop_settingsList = new List<db_troop_settings>();
        #endregion

        public db_troop_settings_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_troop_settingsList.Add(data as db_troop_settings);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_troop_settings> GetDataList()
        {
            // Returns the live list, so callers that modify it modify the data lookups use.
            return _db_troop_settingsList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_troop_settings db_troop_settings in _db_troop_settingsList)
            {
                // An enum's Equals is true only for a boxed value of the same enum type, so
                // passing the underlying int of a TroopName returns null.
                if (db_troop_settings.TroopName.Equals(key))
                {
                    return db_troop_settings;
                }
            }
            return null;
        }

        #endregion
    }
}
