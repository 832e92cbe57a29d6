/*
 * Collects db_troop_greed rows via AddDbData and finds one by Level with a linear scan, returning
 * the earliest added match.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_troop_greed_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_troop_greed> _db_troop_greedList = new List<db_troop_greed>();
        #endregion

        public db_troop_greed_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // A row of any other type, or null, becomes a null entry because as returns null.
            _db_troop_greedList.Add(data as db_troop_greed);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_troop_greed> GetDataList()
        {
            return _db_troop_greedList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_troop_greed db_troop_greed in _db_troop_greedList)
            {
                // Only a boxed int equal to Level matches: 6 finds Level 6, while 6L or "6"
                // returns null.
                if (db_troop_greed.Level.Equals(key))
                {
                    return db_troop_greed;
                }
            }
            return null;
        }

        #endregion
    }
}
