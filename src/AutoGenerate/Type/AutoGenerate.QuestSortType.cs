/*
 * Quest categories: BaseBuild, MilitaryBuild and Battle, numbered 1 to 3.
 */
namespace AutoGenerate.Type
{
	public enum QuestSortType
	{
		BaseBuild = 1,
		MilitaryBuild = 2,
		Battle = 3,
	}
}
