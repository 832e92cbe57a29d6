/*
 * Actions that can be prohibited: attack, build and operation, 1 to 3.
 */
namespace AutoGenerate.Type
{
	public enum ProhibitActionType
	{
		ProhibitAttack = 1,
		ProhibitBuild = 2,
		ProhibitOperation = 3,
	}
}
