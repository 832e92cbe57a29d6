/*
 * Gathers db_hero_settings records and finds one by HeroName with a linear scan. It returns the
 * earliest match or null.
 */
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    public class db_hero_settings_manager : db_manager_base
    {
        private readonly List<db_hero_settings> _db_hero_settingsList = new List<db_hero_settings>();

		
        public override void AddDbData(db_base data)
        {
            _db_hero_settingsList.Add(data as db_hero_settings);
        }

        
        public List<db_hero_settings> GetDataList()
        {
            return _db_hero_settingsList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_hero_settings it in _db_hero_settingsList)
            {
                // Enum Equals(object) requires the same enum type, so the key must be a HeroName
                // value. Passing its underlying integer finds nothing.
                if (it.HeroName.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
