/*
 * Building kinds numbered 1 to 25 without gaps; Tower1 to Tower7 take 12 to 18.
 */
namespace AutoGenerate.Type
{
	public enum BuildingType
	{
		Main = 1,
		ResearchCenter = 2,
		AllianceCenter = 3,
		GoldMine = 4,
		ManaSource = 5,
		GoldStorage = 6,
		ManaStorage = 7,
		Barracks = 8,
		Camp = 9,
		Shrine = 10,
		Wall = 11,
		Tower1 = 12,
		Tower2 = 13,
		Tower3 = 14,
		Tower4 = 15,
		Tower5 = 16,
		Tower6 = 17,
		Tower7 = 18,
		Trap = 19,
		HeavyTrap = 20,
		WorkerShack = 21,
		LuckyHouse = 22,
		Fence = 23,
		Gold = 24,
		BessingWall = 25,
	}
}
