/*
 * Keeps db_vipAffectContent rows in the order AddDbData receives them and looks one up by its
 * Level field with a linear scan over that list.
 */
namespace AutoGenerate.DbClass
{
    public class db_vipAffectContent_manager : db_manager_base
    {
        private readonly System.Collections.Generic.List<db_vipAffectContent> _db_vipAffectContentList = new System.Collections.Generic.List<db_vipAffectContent>();

        public db_vipAffectContent_manager()
        { }

        public override void AddDbData(db_base data)
        {
            _db_vipAffectContentList.Add(data as db_vipAffectContent);
        }

        public System.Collections.Generic.List<db_vipAffectContent> GetDataList()
        {
            return _db_vipAffectContentList;
        }

        /// <summary>
        /// Level.Equals(key) is true only when key is a boxed int of equal value, so a long or
        /// string key returns null; if two rows share a level, the first one added wins.
        /// </summary>
        public override db_base GeDbByKey(System.Object key)
        {
            foreach (var data in _db_vipAffectContentList)
            {
                if (data.Level.Equals(key))
                    return data;
            }
            return null;
        }
    }
}
