/*
 * Keeps db_spell_cast rows in the order they are added and finds one by Level with a front-to-back
 * scan in GeDbByKey.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_spell_cast_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_spell_cast> _db_spell_castList = new List<db_spell_cast>();
        #endregion

        public db_spell_cast_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // The as cast stores null for an argument of any other type, so the list can hold null
            // entries.
            _db_spell_castList.Add(data as db_spell_cast);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_spell_cast> GetDataList()
        {
            return _db_spell_castList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_spell_cast db_spell_cast in _db_spell_castList)
            {
                // Matching needs an int key: passing 5 finds Level 5, while 5L or "5" yields null.
                if (db_spell_cast.Level.Equals(key))
                {
                    return db_spell_cast;
                }
            }
            return null;
        }

        #endregion
    }
}
