/*
 * Where a player title part goes: Prefix 1, Suffix 2.
 */
namespace AutoGenerate.Type
{
	public enum PlayerTitleType
	{
		Prefix = 1,
		Suffix = 2,
	}
}
