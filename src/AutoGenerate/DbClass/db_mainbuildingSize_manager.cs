using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    /// <summary>
    /// Stores db_mainbuildingSize records. GeDbByKey walks them in the order they were added until
    /// one has a Level equal to the key.
    /// </summary>
    public class db_mainbuildingSize_manager : db_manager_base
    {
        private readonly List<db_mainbuildingSize> _db_mainbuildingSizeList = new List<db_mainbuildingSize>();

		
        public override void AddDbData(db_base data)
        {
            _db_mainbuildingSizeList.Add(data as db_mainbuildingSize);
        }

        
        public List<db_mainbuildingSize> GetDataList()
        {
            return _db_mainbuildingSizeList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_mainbuildingSize it in _db_mainbuildingSizeList)
            {
                // int.Equals(object) is true only for a boxed int of equal value. A level with no
                // record, or a key of another type, yields null.
                if (it.Level.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
