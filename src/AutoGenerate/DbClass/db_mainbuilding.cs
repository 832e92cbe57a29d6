/*
 * One record per main building Level. It holds gold and mana capacity, hitpoints, upgrade cost and
 * time, experience, and a run of int fields each named for another building with a Limit suffix.
 * BuildingDependence is a string array that may hold several entries.
 */
namespace AutoGenerate.DbClass
{
    public class db_mainbuilding : db_base
    {

		
		public int Level;
		
		public int GoldCapacity;
		
		public int ManaCapacity;
		
		public int Hitpoints;
		
		public int UpgradingCostGold;
		
		public string[] BuildingDependence;
		
		public int UpgradingTime;
		
		public int Exp;
		
		public int ResearchCenterLimit;
		
		public int AllianceCenterLimit;
		
		public int GoldMineLimit;
		
		public int ManaSourceLimit;
		
		public int GoldStorageLimit;
		
		public int ManaStorageLimit;
		
		public int BarracksLimit;
		
		public int CampLimit;
		
		public int ShrineLimit;
		
		public int WallLimit;
		
		public int Tower1Limit;
		
		public int Tower2Limit;
		
		public int Tower3Limit;
		
		public int Tower4Limit;
		
		public int Tower5Limit;
		
		public int Tower6Limit;
		
		public int Tower7Limit;
		
		public int TrapLimit;
		
		public int HeavyTrapLimit;
		
		public int WorkerShackLimit;
		
		public int LuckyHouseLimit;
		

    }
}
