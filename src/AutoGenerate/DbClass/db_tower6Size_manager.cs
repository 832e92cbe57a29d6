/*
 * Stores db_tower6Size rows in arrival order and resolves a Level key with a front-to-back scan
 * that returns the first equal row or null.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower6Size_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower6Size> _db_tower6SizeList = new List<db_tower6Size>();
        #endregion

        public db_tower6Size_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // A row of any other type becomes a null entry, because as does not throw.
            _db_tower6SizeList.Add(data as db_tower6Size);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower6Size> GetDataList()
        {
            return _db_tower6SizeList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower6Size db_tower6Size in _db_tower6SizeList)
            {
                // Level is an int, so the key must be a boxed int: 1 matches Level 1, but 1L does
                // not.
                if (db_tower6Size.Level.Equals(key))
                {
                    return db_tower6Size;
                }
            }
            return null;
        }

        #endregion
    }
}
