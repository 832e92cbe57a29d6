/*
 * Holds db_shrineSize records and finds one by Level. A linear scan returns the earliest match, or
 * null on a miss.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_shrineSize_manager : db_manager_base
    {
        private readonly List<db_shrineSize> _db_shrineSizeList = new List<db_shrineSize>();

		
        public override void AddDbData(db_base data)
        {
            _db_shrineSizeList.Add(data as db_shrineSize);
        }

        
        public List<db_shrineSize> GetDataList()
        {
            return _db_shrineSizeList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_shrineSize it in _db_shrineSizeList)
            {
                // int.Equals(object) needs a boxed int key of equal value.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
