/*
 * Keeps db_mana_sourceSize records in insertion order and resolves GeDbByKey with a linear scan on
 * Level.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_mana_sourceSize_manager : db_manager_base
    {
        private readonly List<db_mana_sourceSize> _db_mana_sourceSizeList = new List<db_mana_sourceSize>();

		
        public override void AddDbData(db_base data)
        {
            _db_mana_sourceSizeList.Add(data as db_mana_sourceSize);
        }

        
        public List<db_mana_sourceSize> GetDataList()
        {
            return _db_mana_sourceSizeList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_mana_sourceSize it in _db_mana_sourceSizeList)
            {
                // Only a boxed int equal to Level matches. The first such record is returned, and
                // null comes back when the list is empty or nothing matches.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
