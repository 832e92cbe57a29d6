/*
 * Stores db_research_centerSize records in the order they are added. GeDbByKey scans them for a
 * matching Level and returns the first hit, or null.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_research_centerSize_manager : db_manager_base
    {
        private readonly List<db_research_centerSize> _db_research_centerSizeList = new List<db_research_centerSize>();

		
        public override void AddDbData(db_base data)
        {
            _db_research_centerSizeList.Add(data as db_research_centerSize);
        }

        
        public List<db_research_centerSize> GetDataList()
        {
            return _db_research_centerSizeList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_research_centerSize it in _db_research_centerSizeList)
            {
                // int.Equals(object) matches only a boxed int of the same value. So a key computed
                // as a float or long, even if equal in number, finds nothing.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
