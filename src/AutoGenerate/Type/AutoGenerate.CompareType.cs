/*
 * Comparison codes numbered 1 to 5; 0 matches none.
 */
namespace AutoGenerate.Type
{
	public enum CompareType
	{
		LE = 1,
		L = 2,
		E = 3,
		S = 4,
		SE = 5,
	}
}
