/*
 * Holds db_hero_priest records in insertion order. GeDbByKey scans them front to back and returns
 * null on no match or an empty list.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_hero_priest_manager : db_manager_base
    {
        private readonly List<db_hero_priest> _db_hero_priestList = new List<db_hero_priest>();

		
        public override void AddDbData(db_base data)
        {
            _db_hero_priestList.Add(data as db_hero_priest);
        }

        
        public List<db_hero_priest> GetDataList()
        {
            return _db_hero_priestList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_hero_priest it in _db_hero_priestList)
            {
                // The key must be a boxed int: 2 matches Level 2, but a long 2L or the string "2"
                // never does.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
