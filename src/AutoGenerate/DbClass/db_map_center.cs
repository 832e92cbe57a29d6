/*
 * Per-level int values for this building, found by Level in db_map_center_manager.
 */
namespace AutoGenerate.DbClass
{
    public class db_map_center : db_base
    {

		
		public int Level;
		
		public int Hitpoints;
		
		public int UpgradingCostGold;
		
		public int UpgradingTime;
		
		public int MainBuildingLv;
		
		public int Exp;
		

    }
}
