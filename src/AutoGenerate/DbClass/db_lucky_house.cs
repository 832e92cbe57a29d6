/*
 * Per-level int values for this building, found by Level in db_lucky_house_manager.
 */
namespace AutoGenerate.DbClass
{
    public class db_lucky_house : db_base
    {

		
		public int Level;
		
		public int Hitpoints;
		
		public int UpgradingCostMana;
		
		public int UpgradingTime;
		
		public int MainBuildingLv;
		
		public int Exp;
		

    }
}
