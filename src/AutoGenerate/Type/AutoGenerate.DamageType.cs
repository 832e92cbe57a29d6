/*
 * Damage reach: Single is 1, Aoe is 2; 0 matches none.
 */
namespace AutoGenerate.Type
{
	public enum DamageType
	{
		Single = 1,
		Aoe = 2,
	}
}
