/*
 * Per-level int values for this building, including hero capacity and heal per second, found by
 * Level.
 */
namespace AutoGenerate.DbClass
{
    public class db_shrine : db_base
    {

		
		public int Level;
		
		public int Hitpoints;
		
		public int UpgradingCostMana;
		
		public int UpgradingTime;
		
		public int HeroCapacity;
		
		public int MainBuildingLv;
		
		public int HealPerSecond;
		
		public int Exp;
		

    }
}
