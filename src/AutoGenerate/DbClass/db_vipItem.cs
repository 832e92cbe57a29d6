/*
 * Declares db_vipItem, a row of six int fields keyed by Id, and a manager that collects such rows
 * in arrival order, returns the live list and finds a row by Id.
 */
namespace AutoGenerate.DbClass
{
    public class db_vipItem : db_base
    {
        public int Id;
        public int PeriodDay;
        public int Cost;
        public int BackCrystalPerDay;
        public int BackCycleDay;
        public int BonusPointsForBought;
    }

    public class db_vipItem_manager : db_manager_base
    {
        private readonly System.Collections.Generic.List<db_vipItem> _db_vipItemList = new System.Collections.Generic.List<db_vipItem>();

        public db_vipItem_manager()
        { }

        public override void AddDbData(db_base data)
        {
            // The as cast turns an argument of any other db_base type into null, and that null is
            // still appended.
            _db_vipItemList.Add(data as db_vipItem);
        }

        public System.Collections.Generic.List<db_vipItem> GetDataList()
        {
            return _db_vipItemList;
        }

        /// <summary>
        /// Uses int.Equals(object), so (object)2 matches Id 2 but a boxed 2L does not; when nothing
        /// matches the result is null.
        /// </summary>
        public override db_base GeDbByKey(System.Object key)
        {
            foreach (var data in _db_vipItemList)
            {
                if (data.Id.Equals(key))
                    return data;
            }
            return null;
        }
    }
}
