/*
 * Collects db_tower7Size rows in insertion order and finds one by Level, scanning until the first
 * row whose Level equals the key.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower7Size_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower7Size> _db_tower7SizeList = new List<db_tower7Size>();
        #endregion

        public db_tower7Size_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // If the argument is not a db_tower7Size, the as cast appends null.
            _db_tower7SizeList.Add(data as db_tower7Size);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower7Size> GetDataList()
        {
            return _db_tower7SizeList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower7Size db_tower7Size in _db_tower7SizeList)
            {
                // A match needs a boxed int equal to Level; 7L or "7" falls through to return
                // null.
                if (db_tower7Size.Level.Equals(key))
                {
                    return db_tower7Size;
                }
            }
            return null;
        }

        #endregion
    }
}
