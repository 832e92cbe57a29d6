/*
 * Hero titles numbered 1 to 20 without gaps, starting at Fighter and ending at HanzoII; 0 matches
 * none.
 */
namespace AutoGenerate.Type
{
	public enum HeroTitle
	{
		Fighter = 1,
		Lord = 2,
		Highlord = 3,
		Swordmaster = 4,
		Highmaster = 5,
		TraineeHealer = 6,
		Healer = 7,
		Priest = 8,
		Highpriest = 9,
		Agent = 10,
		Warlock = 11,
		Sorcerer = 12,
		Mage = 13,
		Archmage = 14,
		Zarvera = 15,
		TraineeNinja = 16,
		LesserNinja = 17,
		GreaterNinja = 18,
		HeadNinja = 19,
		HanzoII = 20,
	}
}
