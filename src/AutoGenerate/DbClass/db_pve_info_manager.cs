/*
 * Holds db_pve_info records in insertion order and finds one by LevelID with a linear scan. It
 * returns null when nothing matches.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_pve_info_manager : db_manager_base
    {
        private readonly List<db_pve_info> _db_pve_infoList = new List<db_pve_info>();

		
        public override void AddDbData(db_base data)
        {
            _db_pve_infoList.Add(data as db_pve_info);
        }

        
        public List<db_pve_info> GetDataList()
        {
            return _db_pve_infoList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_pve_info it in _db_pve_infoList)
            {
                // LevelID is an int, so the key must be a boxed int. Key 101 finds LevelID 101,
                // but "101" does not.
                if (it.LevelID.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
