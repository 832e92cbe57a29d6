/*
 * Bullet kinds: Empty is 0, then Null, Line and Parabola hold 1 to 3.
 */
namespace AutoGenerate.Type
{
	public enum BulletType
	{
		Empty = 0,
		Null = 1,
		Line = 2,
		Parabola = 3,
	}
}
