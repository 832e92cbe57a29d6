/*
 * Gathers db_skill_guardian records in arrival order. GetDataList returns the live list, and
 * GeDbByKey scans it on Level.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_skill_guardian_manager : db_manager_base
    {
        private readonly List<db_skill_guardian> _db_skill_guardianList = new List<db_skill_guardian>();

		
        public override void AddDbData(db_base data)
        {
            _db_skill_guardianList.Add(data as db_skill_guardian);
        }

        
        public List<db_skill_guardian> GetDataList()
        {
            return _db_skill_guardianList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_skill_guardian it in _db_skill_guardianList)
            {
                // The first record with an equal Level wins even if its HeroTitle differs. A
                // non-int key never matches.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
