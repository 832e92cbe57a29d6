/*
 * Stores db_tower2 rows in arrival order and answers GeDbByKey with the first row whose Level
 * equals the key, or null.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower2_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower2> _db_tower2List = new List<db_tower2>();
        #endregion

        public db_tower2_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_tower2List.Add(data as db_tower2);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower2> GetDataList()
        {
            // Gives out the live list; callers that add or remove items change what GeDbByKey
            // searches.
            return _db_tower2List;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower2 db_tower2 in _db_tower2List)
            {
                // If Levels repeat, the first added row wins; an empty list or a null key returns
                // null.
                if (db_tower2.Level.Equals(key))
                {
                    return db_tower2;
                }
            }
            return null;
        }

        #endregion
    }
}
