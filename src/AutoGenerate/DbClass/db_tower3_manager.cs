/*
 * Holds db_tower3 rows added through AddDbData and returns the earliest one whose Level equals the
 * key given to GeDbByKey.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower3_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower3> _db_tower3List = new List<db_tower3>();
        #endregion

        public db_tower3_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_tower3List.Add(data as db_tower3);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower3> GetDataList()
        {
            // The returned list is the same instance that lookups scan, so edits through it change
            // later results.
            return _db_tower3List;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower3 db_tower3 in _db_tower3List)
            {
                // Duplicate Levels resolve to the earliest row; a non-int or null key yields null.
                if (db_tower3.Level.Equals(key))
                {
                    return db_tower3;
                }
            }
            return null;
        }

        #endregion
    }
}
