/*
 * Holds db_tower7 rows in the order they are added and returns the earliest whose Level equals the
 * key passed to GeDbByKey.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower7_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower7> _db_tower7List = new List<db_tower7>();
        #endregion

        public db_tower7_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_tower7List.Add(data as db_tower7);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower7> GetDataList()
        {
            // Returns the manager's own list, so edits through it change later lookups.
            return _db_tower7List;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower7 db_tower7 in _db_tower7List)
            {
                // Duplicate Levels resolve to the first added row; a non-int key yields null.
                if (db_tower7.Level.Equals(key))
                {
                    return db_tower7;
                }
            }
            return null;
        }

        #endregion
    }
}
