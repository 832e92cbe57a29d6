/*
 * Holds db_hero_swordman records in arrival order. GetDataList hands out the live list rather than
 * a copy, and GeDbByKey scans it on Level.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_hero_swordman_manager : db_manager_base
    {
        private readonly List<db_hero_swordman> _db_hero_swordmanList = new List<db_hero_swordman>();

		
        public override void AddDbData(db_base data)
        {
            _db_hero_swordmanList.Add(data as db_hero_swordman);
        }

        
        public List<db_hero_swordman> GetDataList()
        {
            return _db_hero_swordmanList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_hero_swordman it in _db_hero_swordmanList)
            {
                // Records with the same Level but different HeroTitle cannot be told apart here.
                // Whichever was added first is returned.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
