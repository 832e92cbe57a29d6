/*
 * Stores db_trap rows in arrival order and answers GeDbByKey with the first row whose Level equals
 * the key, or null.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_trap_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_trap> _db_trapList = new List<db_trap>();
        #endregion

        public db_trap_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // The as cast stores null for an argument that is not a db_trap.
            _db_trapList.Add(data as db_trap);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_trap> GetDataList()
        {
            return _db_trapList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_trap db_trap in _db_trapList)
            {
                // Only a boxed int equal to Level matches: 2 finds Level 2, but 2L or "2" does
                // not.
                if (db_trap.Level.Equals(key))
                {
                    return db_trap;
                }
            }
            return null;
        }

        #endregion
    }
}
