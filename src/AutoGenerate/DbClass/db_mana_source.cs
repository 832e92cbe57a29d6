/*
 * Per-level int record for this building, including an hourly resource value and mana capacity.
 * Its manager finds it by Level.
 */
namespace AutoGenerate.DbClass
{
    public class db_mana_source : db_base
    {

		
		public int Level;
		
		public int Hitpoints;
		
		public int UpgradingCostGold;
		
		public int UpgradingTime;
		
		public int ResourcePerHour;

		
		public int ManaCapacity;
		
		public int MainBuildingLv;
		
		public int Exp;
		

    }
}
