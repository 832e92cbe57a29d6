/*
 * Holds db_troop_sniper rows in arrival order and resolves a Level key by scanning until the first
 * equal row, or null.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_troop_sniper_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_troop_sniper> _db_troop_sniperList = new List<db_troop_sniper>();
        #endregion

        public db_troop_sniper_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // The as cast stores null for any argument that is not a db_troop_sniper.
            _db_troop_sniperList.Add(data as db_troop_sniper);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_troop_sniper> GetDataList()
        {
            return _db_troop_sniperList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_troop_sniper db_troop_sniper in _db_troop_sniperList)
            {
                // Level is an int, so the key must be a boxed int: 3 matches Level 3, but 3L does
                // not; repeated Levels return the earliest row.
                if (db_troop_sniper.Level.Equals(key))
                {
                    return db_troop_sniper;
                }
            }
            return null;
        }

        #endregion
    }
}
