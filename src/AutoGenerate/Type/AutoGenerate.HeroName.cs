/*
 * Four hero classes numbered 1 to 4; 0 matches none.
 */
namespace AutoGenerate.Type
{
	public enum HeroName
	{
		Swordman = 1,
		Priest = 2,
		Mage = 3,
		Ninja = 4,
	}
}
