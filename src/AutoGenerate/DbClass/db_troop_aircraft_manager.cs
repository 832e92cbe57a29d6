/*
 * Keeps db_troop_aircraft rows in the order AddDbData receives them and finds one by Level with a
 * linear scan in GeDbByKey, returning the first match.
 */
using System.Collections.Generic;
using AutoGenerate.DbClass;

namespace AutoGenerate.DbClass
{
    public class db_troop_aircraft_manager : db_manager_base
    {
        #region Db data table
        private readonly List<db_troop_aircraft> _db_troop_aircraftList = new List<db_troop_aircraft>();
        #endregion

        public db_troop_aircraft_manager()
        {
        }

        #region override method
        public override void AddDbData(db_base data)
        {
            _db_troop_aircraftList.Add(data as db_troop_aircraft);
        }

        /// <summary>
        /// 获取表中所有数据
        /// </summary>
        public List<db_troop_aircraft> GetDataList()
        {
            // The same list instance is searched by GeDbByKey, so callers that edit it change
            // lookup results.
            return _db_troop_aircraftList;
        }

        /// <summary>
        /// 通过key获取一行数据key
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_troop_aircraft db_troop_aircraft in _db_troop_aircraftList)
            {
                // Level is an int, so a key of 3 matches Level 3 while 3L or "3" returns null;
                // repeated Levels resolve to the first row.
                if (db_troop_aircraft.Level.Equals(key))
                {
                    return db_troop_aircraft;
                }
            }
            return null;
        }

        #endregion
    }
}
