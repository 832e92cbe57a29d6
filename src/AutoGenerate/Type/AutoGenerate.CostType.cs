/*
 * Currencies a cost can use: Gold, Mana and Crystal, 1 to 3.
 */
namespace AutoGenerate.Type
{
	public enum CostType
	{
		Gold = 1,
		Mana = 2,
		Crystal = 3,
	}
}
