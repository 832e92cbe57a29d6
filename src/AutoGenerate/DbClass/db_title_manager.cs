/*
 * Stores db_title rows and, unlike the level-keyed managers in this folder, looks rows up by Id,
 * returning the first row added with that Id.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_title_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_title> _db_titleList = new List<db_title>();
        #endregion

        public db_title_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_titleList.Add(data as db_title);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_title> GetDataList()
        {
            // Returns the live list, so callers that edit it edit the data GeDbByKey searches.
            return _db_titleList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_title db_title in _db_titleList)
            {
                // Id is an int, so the key must be a boxed int of equal value; 7L or "7" finds
                // nothing.
                if (db_title.Id.Equals(key))
                {
                    return db_title;
                }
            }
            return null;
        }

        #endregion
    }
}
