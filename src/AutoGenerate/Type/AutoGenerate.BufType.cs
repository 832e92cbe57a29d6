/*
 * Four buff kinds, numbered 1 to 4, each an enhancement.
 */
namespace AutoGenerate.Type
{
	public enum BufType
	{
		HeroPvpExpEnhance = 1,
		LootAmountEnhance = 2,
		LuckyEnhance = 3,
		MatchPlayerCostEnhance = 4,
	}
}
