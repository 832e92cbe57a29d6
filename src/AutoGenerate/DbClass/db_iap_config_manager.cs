using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
    /// <summary>
    /// Keeps db_iap_config records and finds one by type_id. It scans in insertion order and
    /// returns null when no record matches.
    /// </summary>
    public class db_iap_config_manager : db_manager_base
    {
        private readonly List<db_iap_config> _db_iap_configList = new List<db_iap_config>();

		
        public override void AddDbData(db_base data)
        {
            _db_iap_configList.Add(data as db_iap_config);
        }

        
        public List<db_iap_config> GetDataList()
        {
            return _db_iap_configList;
        }


        public override db_base GeDbByKey(object key)
        {
            foreach (db_iap_config it in _db_iap_configList)
            {
                // string.Equals(object) compares ordinally and case-sensitively. So key "A" does
                // not match type_id "a", and a non-string key never matches.
                if (it.type_id.Equals(key))
                {
                    return it;
                }
            }
            return null;
        }

    }
}
