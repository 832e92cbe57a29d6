/*
 * Keeps db_tower4 rows as they are added and returns the first whose Level equals the key passed
 * to GeDbByKey, or null.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower4_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower4> _db_tower4List = new List<db_tower4>();
        #endregion

        public db_tower4_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_tower4List.Add(data as db_tower4);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower4> GetDataList()
        {
            // Returns the live list, so callers that modify it modify the table itself.
            return _db_tower4List;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower4 db_tower4 in _db_tower4List)
            {
                // The earliest row with a repeated Level hides later ones; an empty list returns
                // null.
                if (db_tower4.Level.Equals(key))
                {
                    return db_tower4;
                }
            }
            return null;
        }

        #endregion
    }
}
