/*
 * Reward kinds 1 to 6, from Exp to Equipment; 0 matches none.
 */
namespace AutoGenerate.Type
{
	public enum RewardType
	{
		Exp = 1,
		Gold = 2,
		Energy = 3,
		Troops = 4,
		Crystal = 5,
		Equipment = 6,
	}
}
