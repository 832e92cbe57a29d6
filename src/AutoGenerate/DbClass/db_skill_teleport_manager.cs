/*
 * Stores db_skill_teleport rows in arrival order and looks one up by Level with a linear scan, so
 * each lookup costs time in proportion to the row count.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_skill_teleport_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_skill_teleport> _db_skill_teleportList = new List<db_skill_teleport>();
        #endregion

        public db_skill_teleport_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_skill_teleportList.Add(data as db_skill_teleport);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_skill_teleport> GetDataList()
        {
            // Returns the live list, not a copy, so adding or removing items here changes what
            // GeDbByKey later finds.
            return _db_skill_teleportList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_skill_teleport db_skill_teleport in _db_skill_teleportList)
            {
                // If two rows share a Level, the one added first is returned and the later one is
                // never found.
                if (db_skill_teleport.Level.Equals(key))
                {
                    return db_skill_teleport;
                }
            }
            return null;
        }

        #endregion
    }
}
