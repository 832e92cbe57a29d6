/*
 * Empty holds 0 and the named bullets run from 1 to 15 without gaps.
 */
namespace AutoGenerate.Type
{
	public enum BulletName
	{
		Empty = 0,
		SniperBullet = 1,
		TankBullet = 2,
		DragonBullet = 3,
		BowBullet = 4,
		AABullet = 5,
		CannonBullet = 6,
		LightingBullet = 7,
		BombBullet = 8,
		Command_fly = 9,
		Frost_fly = 10,
		MageBullet = 11,
		PriestBullet = 12,
		AirCraftBullet = 13,
		FrostBullet = 14,
		ArrowBullet = 15,
	}
}
