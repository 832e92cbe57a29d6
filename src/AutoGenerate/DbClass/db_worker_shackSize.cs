/*
 * Declares db_worker_shackSize, a per-level row of float scale and position values, and a manager
 * that keeps rows in load order and resolves one by Level.
 */
namespace AutoGenerate.DbClass
{
    public class db_worker_shackSize : db_base
    {
        public int Level;
        public float ScaleX;
        public float ScaleY;
        public float ShadowScaleX;
        public float ShadowScaleY;
        public float ShadowPosX;
        public float ShadowPosY;
        public float ShadowPosZ;
        public float PosX;
        public float PosY;
        public float PosZ;
    }

    public class db_worker_shackSize_manager : db_manager_base
    {
        private readonly System.Collections.Generic.List<db_worker_shackSize> _db_worker_shackSizeList = new System.Collections.Generic.List<db_worker_shackSize>();

        public db_worker_shackSize_manager()
        { }

        public override void AddDbData(db_base data)
        {
            // Appends in call order; if the argument is not a db_worker_shackSize the as cast
            // stores null in its place.
            _db_worker_shackSizeList.Add(data as db_worker_shackSize);
        }

        public System.Collections.Generic.List<db_worker_shackSize> GetDataList()
        {
            // Hands out the backing list itself, so callers share and can alter the manager's
            // data.
            return _db_worker_shackSizeList;
        }

        /// <summary>
        /// Walks the rows front to back and returns the first whose int Level equals the boxed key;
        /// a key of another numeric type never matches and the method gives null.
        /// </summary>
        public override db_base GeDbByKey(System.Object key)
        {
            foreach (var data in _db_worker_shackSizeList)
            {
                if (data.Level.Equals(key))
                    return data;
            }
            return null;
        }
    }
}
