namespace AutoGenerate.Type
{
	/// <summary>
	/// An unset field holds none (0).
	/// </summary>
	public enum ArrowType
	{
		none = 0,
		Arrow1 = 1,
		ScreenArrow1 = 2,
	}
}
