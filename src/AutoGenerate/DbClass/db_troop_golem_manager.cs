/*
 * Keeps db_troop_golem rows in insertion order and answers GeDbByKey with the first row whose
 * Level equals the key, or null.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_troop_golem_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_troop_golem> _db_troop_golemList = new List<db_troop_golem>();
        #endregion

        public db_troop_golem_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_troop_golemList.Add(data as db_troop_golem);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_troop_golem> GetDataList()
        {
            // Callers get the live list, so edits they make are what GeDbByKey later searches.
            return _db_troop_golemList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_troop_golem db_troop_golem in _db_troop_golemList)
            {
                // A match needs a boxed int equal to Level; a null key, a key such as 2L or an
                // empty list falls through to return null.
                if (db_troop_golem.Level.Equals(key))
                {
                    return db_troop_golem;
                }
            }
            return null;
        }

        #endregion
    }
}
