using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    /// <summary>
    /// Collects db_shop_shield records in arrival order. GeDbByKey returns the first whose ID
    /// equals the key, or null.
    /// </summary>
    public class db_shop_shield_manager : db_manager_base
    {
        private readonly List<db_shop_shield> _db_shop_shieldList = new List<db_shop_shield>();

		
        public override void AddDbData(db_base data)
        {
            _db_shop_shieldList.Add(data as db_shop_shield);
        }

        
        public List<db_shop_shield> GetDataList()
        {
            return _db_shop_shieldList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_shop_shield it in _db_shop_shieldList)
            {
                // The key must be a boxed int; with duplicate IDs, only the first record added can
                // be found.
                if (it.ID.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
