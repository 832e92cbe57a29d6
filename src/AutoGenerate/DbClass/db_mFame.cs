/*
 * Pairs an int ID with two float fields; db_mFame_manager finds a record by ID.
 */
namespace AutoGenerate.DbClass
{
    public class db_mFame : db_base
    {

		
		public int ID;
		
		public float PlayerFameFormFame;
		
		public float mFame;
		

    }
}
