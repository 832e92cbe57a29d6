/*
 * Stores db_troop_footman rows in arrival order and looks one up by Level, scanning from the front
 * and stopping at the first equal row.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_troop_footman_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_troop_footman> _db_troop_footmanList = new List<db_troop_footman>();
        #endregion

        public db_troop_footman_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // When the argument is not a db_troop_footman, the as cast appends null instead of
            // throwing.
            _db_troop_footmanList.Add(data as db_troop_footman);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_troop_footman> GetDataList()
        {
            return _db_troop_footmanList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_troop_footman db_troop_footman in _db_troop_footmanList)
            {
                // Level is an int, so 5 matches Level 5 but 5L or "5" does not; with repeated
                // Levels the earliest row is returned.
                if (db_troop_footman.Level.Equals(key))
                {
                    return db_troop_footman;
                }
            }
            return null;
        }

        #endregion
    }
}
