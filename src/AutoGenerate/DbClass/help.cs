/*
 * Declares help, a row with an int id and two strings, and a manager that collects rows in arrival
 * order and finds one by id.
 */
namespace AutoGenerate.DbClass
{
    public class help : db_base
    {
        public int id;
        public string title;
        public string description;
    }

    public class help_manager : db_manager_base
    {
        private readonly System.Collections.Generic.List<help> _helpList = new System.Collections.Generic.List<help>();

        public help_manager()
        { }

        public override void AddDbData(db_base data)
        {
            // The as cast stores null for an argument that is not a help row.
            _helpList.Add(data as help);
        }

        public System.Collections.Generic.List<help> GetDataList()
        {
            return _helpList;
        }

        /// <summary>
        /// Compares the lowercase id field against key with int.Equals(object); only a boxed int of
        /// the same value matches, and a miss returns null.
        /// </summary>
        public override db_base GeDbByKey(System.Object key)
        {
            foreach (var data in _helpList)
            {
                if (data.id.Equals(key))
                    return data;
            }
            return null;
        }
    }
}
