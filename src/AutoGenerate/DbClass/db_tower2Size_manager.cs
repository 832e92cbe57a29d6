/*
 * Collects db_tower2Size rows via AddDbData and finds one by Level in GeDbByKey, walking the list
 * in insertion order and returning the first match.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_tower2Size_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_tower2Size> _db_tower2SizeList = new List<db_tower2Size>();
        #endregion

        public db_tower2Size_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // The as cast leaves null in the list when the argument is not a db_tower2Size.
            _db_tower2SizeList.Add(data as db_tower2Size);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_tower2Size> GetDataList()
        {
            return _db_tower2SizeList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_tower2Size db_tower2Size in _db_tower2SizeList)
            {
                // Only a boxed int equal to Level matches; 2L or "2" falls through to return null.
                if (db_tower2Size.Level.Equals(key))
                {
                    return db_tower2Size;
                }
            }
            return null;
        }

        #endregion
    }
}
