namespace AutoGenerate.Type
{
	/// <summary>
	/// The values run from 1 to 8. 0 matches no obstacle.
	/// </summary>
	public enum ObstacleType
	{
		Bush = 1,
		Tree = 2,
		Pine = 3,
		Rock = 4,
		Stone = 5,
		Wall = 6,
		LargeStone = 7,
		BigStone = 8,
	}
}
