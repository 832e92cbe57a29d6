/*
 * Holds db_mBaseHero records and finds the first whose BaseLVFormBase equals the key. It scans in
 * insertion order and returns null on no match.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_mBaseHero_manager : db_manager_base
    {
        private readonly List<db_mBaseHero> _db_mBaseHeroList = new List<db_mBaseHero>();

		
        public override void AddDbData(db_base data)
        {
            _db_mBaseHeroList.Add(data as db_mBaseHero);
        }

        
        public List<db_mBaseHero> GetDataList()
        {
            return _db_mBaseHeroList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_mBaseHero it in _db_mBaseHeroList)
            {
                // float.Equals(object) needs a boxed float and compares exact values. So key 2f
                // matches 2.0, but the int 2 or the double 2.0 does not.
                if (it.BaseLVFormBase.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
