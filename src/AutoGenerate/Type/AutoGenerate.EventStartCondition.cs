namespace AutoGenerate.Type
{
	/// <summary>
	/// UNSET (0) is an unset field; the conditions start at 1. successCondition is lower-case and
	/// spelled as it stands.
	/// </summary>
	public enum EventStartCondition
	{
		UNSET = 0,
		Initiative = 1,
		LevelCondition = 2,
		successCondition = 3,
	}
}
