/*
 * Row with only Level, the lookup key in db_troop_worker_manager, and Life.
 */
namespace AutoGenerate.DbClass
{
    public class db_troop_worker : db_base
    {
        public int Level;
        public int Life;
    }
}
