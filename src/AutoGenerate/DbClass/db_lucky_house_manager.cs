/*
 * Collects db_lucky_house records as they are added and looks one up by Level. The scan stops at
 * the first match, so a later duplicate Level is never returned.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_lucky_house_manager : db_manager_base
    {
        private readonly List<db_lucky_house> _db_lucky_houseList = new List<db_lucky_house>();

		
        public override void AddDbData(db_base data)
        {
            _db_lucky_houseList.Add(data as db_lucky_house);
        }

        
        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public List<db_lucky_house> GetDataList()
        {
            return _db_lucky_houseList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_lucky_house it in _db_lucky_houseList)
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
