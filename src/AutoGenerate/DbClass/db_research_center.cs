/*
 * Per-level int values for this building, found by Level in db_research_center_manager.
 */
namespace AutoGenerate.DbClass
{
    public class db_research_center : db_base
    {

		
		public int Level;
		
		public int Hitpoints;
		
		public int UpgradingCostMana;
		
		public int UpgradingTime;
		
		public int MainBuildingLv;
		
		public int Exp;
		

    }
}
