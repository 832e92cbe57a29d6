/*
 * Holds db_tower5 rows in the order AddDbData receives them and answers GeDbByKey with the first
 * row whose Level equals the key.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower5_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower5> _db_tower5List = new List<db_tower5>();
        #endregion

        public db_tower5_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_tower5List.Add(data as db_tower5);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower5> GetDataList()
        {
            // This list is shared with the lookup, not copied, so edits made through it change
            // what GeDbByKey finds.
            return _db_tower5List;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower5 db_tower5 in _db_tower5List)
            {
                // Duplicate Levels return the earliest row; a null or non-int key never matches.
                if (db_tower5.Level.Equals(key))
                {
                    return db_tower5;
                }
            }
            return null;
        }

        #endregion
    }
}
