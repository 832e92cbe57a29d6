/*
 * Keeps db_hero_mage records in the order AddDbData receives them and finds one by Level. The
 * search is a linear scan that returns the first match, or null when nothing matches.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_hero_mage_manager : db_manager_base
    {
        private readonly List<db_hero_mage> _db_hero_mageList = new List<db_hero_mage>();

		
        public override void AddDbData(db_base data)
        {
            _db_hero_mageList.Add(data as db_hero_mage);
        }

        
        public List<db_hero_mage> GetDataList()
        {
            return _db_hero_mageList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_hero_mage it in _db_hero_mageList)
            {
                // int.Equals(object) is true only when the key is a boxed int with the same value.
                // So key 3 finds Level 3, but 3L or "3" finds nothing.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
