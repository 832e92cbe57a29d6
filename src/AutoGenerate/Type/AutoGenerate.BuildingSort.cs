/*
 * Five building categories, numbered 1 to 5; 0 matches none.
 */
namespace AutoGenerate.Type
{
	public enum BuildingSort
	{
		Base = 1,
		Resource = 2,
		Function = 3,
		Military = 4,
		Defense = 5,
	}
}
