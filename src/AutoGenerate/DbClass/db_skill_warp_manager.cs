/*
 * Keeps every db_skill_warp row passed to AddDbData and answers GeDbByKey by comparing each row's
 * Level with the key, in insertion order.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_skill_warp_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_skill_warp> _db_skill_warpList = new List<db_skill_warp>();
        #endregion

        public db_skill_warp_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // A row whose runtime type is not db_skill_warp is stored as null, because as yields
            // null rather than throwing.
            _db_skill_warpList.Add(data as db_skill_warp);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_skill_warp> GetDataList()
        {
            return _db_skill_warpList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_skill_warp db_skill_warp in _db_skill_warpList)
            {
                // int.Equals(object) is true only for a boxed int of equal value; a key of 2L or
                // "2" returns null.
                if (db_skill_warp.Level.Equals(key))
                {
                    return db_skill_warp;
                }
            }
            return null;
        }

        #endregion
    }
}
