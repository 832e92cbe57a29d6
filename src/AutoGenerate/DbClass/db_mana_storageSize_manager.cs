/*
 * Stores db_mana_storageSize records in arrival order and finds one by Level. The result is the
 * earliest match, or null.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_mana_storageSize_manager : db_manager_base
    {
        private readonly List<db_mana_storageSize> _db_mana_storageSizeList = new List<db_mana_storageSize>();

		
        public override void AddDbData(db_base data)
        {
            _db_mana_storageSizeList.Add(data as db_mana_storageSize);
        }

        
        public List<db_mana_storageSize> GetDataList()
        {
            return _db_mana_storageSizeList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_mana_storageSize it in _db_mana_storageSizeList)
            {
                // int.Equals(object) needs a boxed int of equal value. Duplicate Levels leave the
                // later records unreachable through this method.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
