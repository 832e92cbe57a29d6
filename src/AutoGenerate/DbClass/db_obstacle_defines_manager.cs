/*
 * Keeps db_obstacle_defines records and finds one by its ObstacleType enum. The scan runs in
 * insertion order and returns null on no match.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_obstacle_defines_manager : db_manager_base
    {
        private readonly List<db_obstacle_defines> _db_obstacle_definesList = new List<db_obstacle_defines>();

		
        public override void AddDbData(db_base data)
        {
            _db_obstacle_definesList.Add(data as db_obstacle_defines);
        }

        
        public List<db_obstacle_defines> GetDataList()
        {
            return _db_obstacle_definesList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_obstacle_defines it in _db_obstacle_definesList)
            {
                // Enum Equals(object) requires the same enum type and value. Pass an ObstacleType;
                // its underlying integer never matches, and only the first record per type is
                // reachable.
                if (it.ObstacleType.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
