/*
 * Collects db_hero_ninja records as they are added. GetDataList returns the list itself, so
 * changes callers make to it alter what GeDbByKey scans.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_hero_ninja_manager : db_manager_base
    {
        private readonly List<db_hero_ninja> _db_hero_ninjaList = new List<db_hero_ninja>();

		
        public override void AddDbData(db_base data)
        {
            _db_hero_ninjaList.Add(data as db_hero_ninja);
        }

        
        public List<db_hero_ninja> GetDataList()
        {
            return _db_hero_ninjaList;
        }


        /// <summary>
        /// If two records share a Level, the one added first is returned. If none matches, the
        /// result is null.
        /// </summary>
        public override db_base GeDbByKey(object key)
        {
            foreach (db_hero_ninja it in _db_hero_ninjaList)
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
