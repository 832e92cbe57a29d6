/*
 * Collects db_troop_bomb rows in insertion order and resolves a Level key by scanning until the
 * first equal row, or returns null.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_troop_bomb_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_troop_bomb> _db_troop_bombList = new List<db_troop_bomb>();
        #endregion

        public db_troop_bomb_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            // An argument of any other type is stored as null, since as does not throw.
            _db_troop_bombList.Add(data as db_troop_bomb);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_troop_bomb> GetDataList()
        {
            return _db_troop_bombList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_troop_bomb db_troop_bomb in _db_troop_bombList)
            {
                // A match needs a boxed int equal to Level; 4L or "4" never matches Level 4.
                if (db_troop_bomb.Level.Equals(key))
                {
                    return db_troop_bomb;
                }
            }
            return null;
        }

        #endregion
    }
}
