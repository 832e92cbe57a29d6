/*
 * Collects db_tower5Size rows in insertion order and looks one up by Level, stopping at the first
 * row whose Level equals the key.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower5Size_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower5Size> _db_tower5SizeList = new List<db_tower5Size>();
        #endregion

        public db_tower5Size_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // The as cast stores null for any argument that is not a db_tower5Size.
            _db_tower5SizeList.Add(data as db_tower5Size);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower5Size> GetDataList()
        {
            return _db_tower5SizeList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower5Size db_tower5Size in _db_tower5SizeList)
            {
                // Only a boxed int equal to Level matches, so 5 finds Level 5 while 5L or "5"
                // yields null.
                if (db_tower5Size.Level.Equals(key))
                {
                    return db_tower5Size;
                }
            }
            return null;
        }

        #endregion
    }
}
