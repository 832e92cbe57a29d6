/*
 * Keeps db_tower1 rows as AddDbData receives them and returns the first whose Level equals the key
 * passed to GeDbByKey.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower1_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower1> _db_tower1List = new List<db_tower1>();
        #endregion

        public db_tower1_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_tower1List.Add(data as db_tower1);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower1> GetDataList()
        {
            // This is the manager's own list, not a copy, so changes made through it show up in
            // later lookups.
            return _db_tower1List;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower1 db_tower1 in _db_tower1List)
            {
                // Duplicate Levels resolve to the earliest added row; a non-int key never matches.
                if (db_tower1.Level.Equals(key))
                {
                    return db_tower1;
                }
            }
            return null;
        }

        #endregion
    }
}
