/*
 * Keeps db_shrine records in insertion order. GetDataList shares the live list, and GeDbByKey
 * scans it for the first equal Level.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_shrine_manager : db_manager_base
    {
        private readonly List<db_shrine> _db_shrineList = new List<db_shrine>();

		
        public override void AddDbData(db_base data)
        {
            _db_shrineList.Add(data as db_shrine);
        }

        
        public List<db_shrine> GetDataList()
        {
            return _db_shrineList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_shrine it in _db_shrineList)
            {
                // A missing Level, or a key that is not a boxed int, falls through to null.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
