/*
 * Holds db_skill_frost records and resolves GeDbByKey by scanning for the first equal Level. It
 * returns null on a miss.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_skill_frost_manager : db_manager_base
    {
        private readonly List<db_skill_frost> _db_skill_frostList = new List<db_skill_frost>();

		
        public override void AddDbData(db_base data)
        {
            _db_skill_frostList.Add(data as db_skill_frost);
        }

        
        public List<db_skill_frost> GetDataList()
        {
            return _db_skill_frostList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_skill_frost it in _db_skill_frostList)
            {
                // HeroTitle plays no part in the match, and the key must be a boxed int.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
