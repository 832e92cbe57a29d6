/*
 * Stores db_skill_blizzard records in arrival order and finds one by Level with a linear scan,
 * returning the first match or null.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_skill_blizzard_manager : db_manager_base
    {
        private readonly List<db_skill_blizzard> _db_skill_blizzardList = new List<db_skill_blizzard>();

		
        public override void AddDbData(db_base data)
        {
            _db_skill_blizzardList.Add(data as db_skill_blizzard);
        }

        
        public List<db_skill_blizzard> GetDataList()
        {
            return _db_skill_blizzardList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_skill_blizzard it in _db_skill_blizzardList)
            {
                // HeroTitle is not compared, so two records with the same Level but different
                // titles resolve to whichever was added first.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
