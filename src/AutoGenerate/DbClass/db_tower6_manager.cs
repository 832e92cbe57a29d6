/*
 * Keeps db_tower6 rows as added and returns the first whose Level equals the key given to
 * GeDbByKey.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower6_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower6> _db_tower6List = new List<db_tower6>();
        #endregion

        public db_tower6_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_tower6List.Add(data as db_tower6);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower6> GetDataList()
        {
            // Callers receive the live list, so any change they make is what later lookups see.
            return _db_tower6List;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower6 db_tower6 in _db_tower6List)
            {
                // When Levels repeat, the first added row is returned; an empty list gives null.
                if (db_tower6.Level.Equals(key))
                {
                    return db_tower6;
                }
            }
            return null;
        }

        #endregion
    }
}
