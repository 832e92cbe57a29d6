/*
 * Per-level int values for this storage building, looked up by Level.
 */
namespace AutoGenerate.DbClass
{
    public class db_mana_storage : db_base
    {

		
		public int Level;
		
		public int Hitpoints;
		
		public int UpgradingCostGold;
		
		public int UpgradingTime;
		
		public int ManaCapacity;
		
		public int MainBuildingLv;
		
		public int Exp;
		

    }
}
