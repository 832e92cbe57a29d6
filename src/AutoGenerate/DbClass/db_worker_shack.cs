/*
 * Declares db_worker_shack, a per-level row of int fields, and a manager that holds the rows in
 * arrival order and finds one by Level with a linear search.
 */
namespace AutoGenerate.DbClass
{
    public class db_worker_shack : db_base
    {
        public int Level;
        public int Hitpoints;
        public int UpgradingCostCrystal;
        public int UpgradingTime;
        public int MainBuildingLv;
        public int Exp;
    }

    public class db_worker_shack_manager : db_manager_base
    {
        private readonly System.Collections.Generic.List<db_worker_shack> _db_worker_shackList = new System.Collections.Generic.List<db_worker_shack>();

        public db_worker_shack_manager()
        { }

        public override void AddDbData(db_base data)
        {
            // A non-db_worker_shack argument is stored as null because as yields null instead of
            // throwing.
            _db_worker_shackList.Add(data as db_worker_shack);
        }

        /// <summary>
        /// Returns the manager's own list, not a copy, so adding or removing through it changes
        /// what GeDbByKey searches.
        /// </summary>
        public System.Collections.Generic.List<db_worker_shack> GetDataList()
        {
            return _db_worker_shackList;
        }

        public override db_base GeDbByKey(System.Object key)
        {
            foreach (var data in _db_worker_shackList)
            {
                // int.Equals(object) needs a boxed int: key (object)3 matches Level 3, while 3L or
                // "3" falls through to null.
                if (data.Level.Equals(key))
                    return data;
            }
            return null;
        }
    }
}
