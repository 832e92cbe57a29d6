/*
 * Dialog head kinds 1 to 9; None (8) and Nobady (9) are separate members.
 */
namespace AutoGenerate.Type
{
	public enum DialogHeadType
	{
		MT = 1,
		AngryMT = 2,
		Bad = 3,
		VillagerCry = 4,
		Villager = 5,
		Mage = 6,
		AngryMage = 7,
		None = 8,
		Nobady = 9,
	}
}
