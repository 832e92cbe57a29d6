/*
 * Leaderboard kinds: Player is 1, Clan is 2; 0 matches none.
 */
namespace AutoGenerate.Type
{
	public enum LeaderboardType
	{
		Player = 1,
		Clan = 2,
	}
}
