/*
 * Collects db_mana_source records as they are added. GetDataList shares the live list, and
 * GeDbByKey scans it for a matching Level.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_mana_source_manager : db_manager_base
    {
        private readonly List<db_mana_source> _db_mana_sourceList = new List<db_mana_source>();

		
        public override void AddDbData(db_base data)
        {
            _db_mana_sourceList.Add(data as db_mana_source);
        }

        
        public List<db_mana_source> GetDataList()
        {
            return _db_mana_sourceList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_mana_source it in _db_mana_sourceList)
            {
                // Key 4 finds the first record with Level 4; a key of 4L, 4f or "4" returns null,
                // because int.Equals(object) needs a boxed int.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
