/*
 * Abstract roots for table rows and row stores; the store's virtual add does nothing and both
 * lookups return null unless a subclass overrides them.
 */
namespace AutoGenerate.DbClass
{
    public abstract class db_base
    {
        protected db_base()
        {
        }
    }

    public abstract class db_manager_base
    {
        protected db_manager_base()
        {
        }

        public virtual void AddDbData(db_base data)
        {
        }

        public virtual db_base GeDbByKey(object key)
        {
            return null;
        }

        public virtual db_base[] GeDbByForeignKey(object key)
        {
            return null;
        }
    }
}
