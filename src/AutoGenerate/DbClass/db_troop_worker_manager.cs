/*
 * Collects db_troop_worker rows as they are added and finds one by Level, scanning from the front
 * and stopping at the first match.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_troop_worker_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_troop_worker> _db_troop_workerList = new List<db_troop_worker>();
        #endregion

        public db_troop_worker_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // If the argument is not a db_troop_worker, the as cast appends null.
            _db_troop_workerList.Add(data as db_troop_worker);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_troop_worker> GetDataList()
        {
            return _db_troop_workerList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_troop_worker db_troop_worker in _db_troop_workerList)
            {
                // A match needs a boxed int equal to Level: 1 finds Level 1, while 1L or "1" falls
                // through; repeated Levels resolve to the first row.
                if (db_troop_worker.Level.Equals(key))
                {
                    return db_troop_worker;
                }
            }
            return null;
        }

        #endregion
    }
}
