/*
 * Collects db_spell_castSize rows through AddDbData and resolves a Level key with GeDbByKey, which
 * returns the earliest added row whose Level equals the key.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_spell_castSize_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_spell_castSize> _db_spell_castSizeList = new List<db_spell_castSize>();
        #endregion

        public db_spell_castSize_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_spell_castSizeList.Add(data as db_spell_castSize);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_spell_castSize> GetDataList()
        {
            // Callers get the same list instance the manager searches, so any change they make
            // alters later lookups.
            return _db_spell_castSizeList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_spell_castSize db_spell_castSize in _db_spell_castSizeList)
            {
                // Only a boxed int equal to Level matches here; an empty list or a null key falls
                // through to return null.
                if (db_spell_castSize.Level.Equals(key))
                {
                    return db_spell_castSize;
                }
            }
            return null;
        }

        #endregion
    }
}
