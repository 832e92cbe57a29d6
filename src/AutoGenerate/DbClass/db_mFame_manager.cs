using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    /// <summary>
    /// Keeps db_mFame records in arrival order. GeDbByKey scans for an equal ID and returns null if
    /// none is found.
    /// </summary>
    public class db_mFame_manager : db_manager_base
    {
        private readonly List<db_mFame> _db_mFameList = new List<db_mFame>();

		
        public override void AddDbData(db_base data)
        {
            _db_mFameList.Add(data as db_mFame);
        }

        
        public List<db_mFame> GetDataList()
        {
            return _db_mFameList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_mFame it in _db_mFameList)
            {
                // The key must be a boxed int. If IDs repeat, the earliest record added wins.
                if (it.ID.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
