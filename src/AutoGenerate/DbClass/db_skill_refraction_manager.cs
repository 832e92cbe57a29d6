/*
 * Holds db_skill_refraction rows in the order AddDbData receives them and finds one by its Level.
 * GeDbByKey walks that list from the start and returns the first match.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_skill_refraction_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_skill_refraction> _db_skill_refractionList = new List<db_skill_refraction>();
        #endregion

        public db_skill_refraction_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // The as cast turns a row of any other type, or null, into a null entry instead of
            // throwing.
            _db_skill_refractionList.Add(data as db_skill_refraction);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_skill_refraction> GetDataList()
        {
            return _db_skill_refractionList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_skill_refraction db_skill_refraction in _db_skill_refractionList)
            {
                // Level is an int, so only a boxed int key matches: 3 finds Level 3, but 3L or "3"
                // never do.
                if (db_skill_refraction.Level.Equals(key))
                {
                    return db_skill_refraction;
                }
            }
            // Reached on an empty list, a null key or a key that no row's Level equals.
            return null;
        }

        #endregion
    }
}
