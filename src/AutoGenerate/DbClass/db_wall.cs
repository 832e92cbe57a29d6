/*
 * Declares db_wall, a per-level row of int fields, and a manager that stores those rows as they
 * are added and scans them for a Level equal to a boxed key.
 */
namespace AutoGenerate.DbClass
{
    public class db_wall : db_base
    {
        public int Level;
        public int Hitpoints;
        public int UpgradingCostGold;
        public int UpgradingTime;
        public int MainBuildingLv;
        public int Exp;
    }

    public class db_wall_manager : db_manager_base
    {
        private readonly System.Collections.Generic.List<db_wall> _db_wallList = new System.Collections.Generic.List<db_wall>();

        public db_wall_manager()
        { }

        public override void AddDbData(db_base data)
        {
            // Rows are kept in insertion order with no sorting or duplicate check, so lookups see
            // them in load order.
            _db_wallList.Add(data as db_wall);
        }

        public System.Collections.Generic.List<db_wall> GetDataList()
        {
            return _db_wallList;
        }

        /// <summary>
        /// Returns the first row whose Level equals key; the key must be a boxed int, otherwise no
        /// row matches and null comes back.
        /// </summary>
        public override db_base GeDbByKey(System.Object key)
        {
            foreach (var data in _db_wallList)
            {
                if (data.Level.Equals(key))
                    return data;
            }
            return null;
        }
    }
}
