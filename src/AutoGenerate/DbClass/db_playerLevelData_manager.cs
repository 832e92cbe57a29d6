/*
 * Collects db_playerLevelData records in arrival order. GetDataList returns the live list, and
 * GeDbByKey scans it for a Level equal to the key.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_playerLevelData_manager : db_manager_base
    {
        private readonly List<db_playerLevelData> _db_playerLevelDataList = new List<db_playerLevelData>();

		
        public override void AddDbData(db_base data)
        {
            _db_playerLevelDataList.Add(data as db_playerLevelData);
        }

        
        public List<db_playerLevelData> GetDataList()
        {
            return _db_playerLevelDataList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_playerLevelData it in _db_playerLevelDataList)
            {
                // Returns the earliest record whose Level equals a boxed int key. Any other key
                // type, or a missing level, gives null.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
