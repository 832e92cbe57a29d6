/*
 * Keeps db_research_center records and resolves GeDbByKey with a linear scan on Level. The
 * earliest match wins, and null means no record matched.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_research_center_manager : db_manager_base
    {
        private readonly List<db_research_center> _db_research_centerList = new List<db_research_center>();

		
        public override void AddDbData(db_base data)
        {
            _db_research_centerList.Add(data as db_research_center);
        }

        
        /// <summary>
        /// The returned list is the manager's own storage, so edits through it affect later
        /// lookups.
        /// </summary>
        public List<db_research_center> GetDataList()
        {
            return _db_research_centerList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_research_center it in _db_research_centerList)
            {
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
