/*
 * Empty is 0, Any 1, then Resource, Defense and Wall 2 to 4.
 */
namespace AutoGenerate.Type
{
	public enum Favorite
	{
		Empty = 0,
		Any = 1,
		Resource = 2,
		Defense = 3,
		Wall = 4,
	}
}
