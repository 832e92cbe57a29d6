/*
 * Gathers db_map_center records as they are added. GeDbByKey returns the first with a matching
 * Level, or null.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_map_center_manager : db_manager_base
    {
        private readonly List<db_map_center> _db_map_centerList = new List<db_map_center>();

		
        public override void AddDbData(db_base data)
        {
            _db_map_centerList.Add(data as db_map_center);
        }

        
        public List<db_map_center> GetDataList()
        {
            return _db_map_centerList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_map_center it in _db_map_centerList)
            {
                // Key 2 (boxed int) matches Level 2; a long or string key never matches.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
