/*
 * Holds db_troop_dragon rows as AddDbData receives them and returns the earliest whose Level
 * equals the key passed to GeDbByKey.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_troop_dragon_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_troop_dragon> _db_troop_dragonList = new List<db_troop_dragon>();
        #endregion

        public db_troop_dragon_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_troop_dragonList.Add(data as db_troop_dragon);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_troop_dragon> GetDataList()
        {
            // Returns the live list rather than a copy, so changes made through it affect later
            // lookups.
            return _db_troop_dragonList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_troop_dragon db_troop_dragon in _db_troop_dragonList)
            {
                // Only a boxed int key can equal Level; an empty list, a null key or a key such as
                // 1L ends at return null.
                if (db_troop_dragon.Level.Equals(key))
                {
                    return db_troop_dragon;
                }
            }
            return null;
        }

        #endregion
    }
}
