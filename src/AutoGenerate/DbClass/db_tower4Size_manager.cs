/*
 * Stores db_tower4Size rows in arrival order and finds one by Level, scanning from the first row
 * and returning the first equal match.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower4Size_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower4Size> _db_tower4SizeList = new List<db_tower4Size>();
        #endregion

        public db_tower4Size_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // When the argument is not a db_tower4Size, the as cast appends null.
            _db_tower4SizeList.Add(data as db_tower4Size);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower4Size> GetDataList()
        {
            return _db_tower4SizeList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower4Size db_tower4Size in _db_tower4SizeList)
            {
                // A match needs a boxed int equal to Level; 6L or "6" does not match 6.
                if (db_tower4Size.Level.Equals(key))
                {
                    return db_tower4Size;
                }
            }
            return null;
        }

        #endregion
    }
}
