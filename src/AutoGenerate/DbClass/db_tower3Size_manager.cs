/*
 * Keeps db_tower3Size rows in insertion order and resolves a Level key with a linear scan that
 * stops at the first equal row.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower3Size_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower3Size> _db_tower3SizeList = new List<db_tower3Size>();
        #endregion

        public db_tower3Size_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // A row of another type is stored as null, since as returns null instead of throwing.
            _db_tower3SizeList.Add(data as db_tower3Size);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower3Size> GetDataList()
        {
            return _db_tower3SizeList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower3Size db_tower3Size in _db_tower3SizeList)
            {
                // Level is an int, so a key of 3 matches Level 3 while 3L or "3" matches nothing.
                if (db_tower3Size.Level.Equals(key))
                {
                    return db_tower3Size;
                }
            }
            return null;
        }

        #endregion
    }
}
