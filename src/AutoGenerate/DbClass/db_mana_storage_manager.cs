/*
 * Keeps db_mana_storage records in arrival order and looks one up by Level. It scans until the
 * first match and returns null if the scan ends.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_mana_storage_manager : db_manager_base
    {
        private readonly List<db_mana_storage> _db_mana_storageList = new List<db_mana_storage>();

		
        public override void AddDbData(db_base data)
        {
            _db_mana_storageList.Add(data as db_mana_storage);
        }

        
        /// <summary>
        /// Returns the same list the manager searches, not a copy.
        /// </summary>
        public List<db_mana_storage> GetDataList()
        {
            return _db_mana_storageList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_mana_storage it in _db_mana_storageList)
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
