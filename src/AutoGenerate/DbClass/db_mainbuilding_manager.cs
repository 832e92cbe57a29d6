/*
 * Collects db_mainbuilding records and finds one by Level. The linear scan returns the first match
 * or null.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_mainbuilding_manager : db_manager_base
    {
        private readonly List<db_mainbuilding> _db_mainbuildingList = new List<db_mainbuilding>();

		
        public override void AddDbData(db_base data)
        {
            _db_mainbuildingList.Add(data as db_mainbuilding);
        }

        
        /// <summary>
        /// Callers get the live list, so adding or removing through it changes what GeDbByKey
        /// searches.
        /// </summary>
        public List<db_mainbuilding> GetDataList()
        {
            return _db_mainbuildingList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_mainbuilding it in _db_mainbuildingList)
            {
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
