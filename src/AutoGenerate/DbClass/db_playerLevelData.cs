/*
 * Pairs a player Level with an Exp value; the manager looks records up by Level.
 */
namespace AutoGenerate.DbClass
{
    public class db_playerLevelData : db_base
    {

		
		public int Level;
		
		public int Exp;
		

    }
}
