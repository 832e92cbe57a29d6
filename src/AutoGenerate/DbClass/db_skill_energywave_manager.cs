/*
 * Keeps db_skill_energywave records in insertion order. GeDbByKey walks them until one has a Level
 * equal to the key, and returns null otherwise.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_skill_energywave_manager : db_manager_base
    {
        private readonly List<db_skill_energywave> _db_skill_energywaveList = new List<db_skill_energywave>();

		
        public override void AddDbData(db_base data)
        {
            _db_skill_energywaveList.Add(data as db_skill_energywave);
        }

        
        public List<db_skill_energywave> GetDataList()
        {
            return _db_skill_energywaveList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_skill_energywave it in _db_skill_energywaveList)
            {
                // Only a boxed int equal to Level matches. The first such record wins, regardless
                // of its HeroTitle.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
