/*
 * Hero skills; Empty is 0 and the eight skills run 1 to 8.
 */
namespace AutoGenerate.Type
{
	public enum HeroSkill
	{
		Empty = 0,
		EnergyWave = 1,
		Command = 2,
		Guardian = 3,
		Teleport = 4,
		Frost = 5,
		Blizzard = 6,
		Warp = 7,
		Refraction = 8,
	}
}
