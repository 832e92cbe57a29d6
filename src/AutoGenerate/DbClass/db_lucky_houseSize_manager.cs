/*
 * Stores db_lucky_houseSize records. GeDbByKey returns the first one whose Level equals the key,
 * or null, after a linear scan.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_lucky_houseSize_manager : db_manager_base
    {
        private readonly List<db_lucky_houseSize> _db_lucky_houseSizeList = new List<db_lucky_houseSize>();

		
        public override void AddDbData(db_base data)
        {
            _db_lucky_houseSizeList.Add(data as db_lucky_houseSize);
        }

        
        public List<db_lucky_houseSize> GetDataList()
        {
            return _db_lucky_houseSizeList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_lucky_houseSize it in _db_lucky_houseSizeList)
            {
                // Level is an int, so the key must be a boxed int. A float 1f does not equal Level
                // 1 under int.Equals(object).
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
