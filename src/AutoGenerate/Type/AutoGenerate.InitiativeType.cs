/*
 * A single initiative kind, InitiativeID1, with value 1; 0 matches none.
 */
namespace AutoGenerate.Type
{
	public enum InitiativeType
	{
		InitiativeID1 = 1,
	}
}
