namespace AutoGenerate.Type
{
	/// <summary>
	/// The values start at 1. successCondition is lower-case and spelled as it stands.
	/// </summary>
	public enum EventStartCondition
	{
		Initiative = 1,
		LevelCondition = 2,
		successCondition = 3,
	}
}
