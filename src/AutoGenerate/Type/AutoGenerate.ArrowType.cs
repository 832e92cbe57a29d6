namespace AutoGenerate.Type
{
	/// <summary>
	/// Neither member is 0, so an unset field holds no listed arrow.
	/// </summary>
	public enum ArrowType
	{
		Arrow1 = 1,
		ScreenArrow1 = 2,
	}
}
