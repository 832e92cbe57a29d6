/*
 * Holds db_map_centerSize records and finds one by Level with a front-to-back scan. A miss or an
 * empty list gives null.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_map_centerSize_manager : db_manager_base
    {
        private readonly List<db_map_centerSize> _db_map_centerSizeList = new List<db_map_centerSize>();

		
        public override void AddDbData(db_base data)
        {
            _db_map_centerSizeList.Add(data as db_map_centerSize);
        }

        
        public List<db_map_centerSize> GetDataList()
        {
            return _db_map_centerSizeList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_map_centerSize it in _db_map_centerSizeList)
            {
                // The key must be a boxed int. A record with the same Level added later never
                // comes back from this method.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
