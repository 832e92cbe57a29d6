/*
 * Two finish conditions: MakeTroops 1, TroopsKill 2; 0 matches none.
 */
namespace AutoGenerate.Type
{
	public enum FinishConditionType
	{
		MakeTroops = 1,
		TroopsKill = 2,
	}
}
