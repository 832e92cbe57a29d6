/*
 * Keeps db_troop_tank rows in insertion order and returns the first whose Level equals the key
 * given to GeDbByKey.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_troop_tank_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_troop_tank> _db_troop_tankList = new List<db_troop_tank>();
        #endregion

        public db_troop_tank_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_troop_tankList.Add(data as db_troop_tank);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_troop_tank> GetDataList()
        {
            // This is the list GeDbByKey scans, not a copy, so edits through it change later
            // results.
            return _db_troop_tankList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_troop_tank db_troop_tank in _db_troop_tankList)
            {
                // Only a boxed int equal to Level matches; an empty list or a non-int key yields
                // null.
                if (db_troop_tank.Level.Equals(key))
                {
                    return db_troop_tank;
                }
            }
            return null;
        }

        #endregion
    }
}
