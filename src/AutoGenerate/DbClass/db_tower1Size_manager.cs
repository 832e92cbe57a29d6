/*
 * Holds db_tower1Size rows in insertion order and looks one up by Level, scanning from the first
 * row and stopping at the first equal one.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower1Size_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower1Size> _db_tower1SizeList = new List<db_tower1Size>();
        #endregion

        public db_tower1Size_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // Any other row type, or null, becomes a null entry because as does not throw.
            _db_tower1SizeList.Add(data as db_tower1Size);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower1Size> GetDataList()
        {
            return _db_tower1SizeList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower1Size db_tower1Size in _db_tower1SizeList)
            {
                // Level must equal a boxed int key: 4 matches Level 4, but 4L or "4" returns null.
                if (db_tower1Size.Level.Equals(key))
                {
                    return db_tower1Size;
                }
            }
            return null;
        }

        #endregion
    }
}
