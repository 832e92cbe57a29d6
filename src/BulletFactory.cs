/*
 * Maps a bullet enum value to the Bullet subclass that flies it: straight, straight with a
 * world-aligned model, parabolic, beam, or no visual. The new bullet is initialised before it is
 * returned. Every bullet is built with a 1 by 1 footprint. An enum value with no case is logged
 * and then rejected with an exception.
 */
using AutoGenerate.Type;
using System;
	
class BulletFactory
{
	public static Bullet CreateBullet(Role role, UnityEngine.Vector3 startPos, UnityEngine.Vector3 endPos, int bulletName)
	{
		Bullet bullet = null;
        // Used for both the row and the column arguments.
        const int theWidthAndHeight = 1;
        switch ((BulletName)bulletName)
		{
			// Empty leaves the bullet null, and the Init call after the switch is skipped for it.
			case BulletName.Empty:
				break;
			case BulletName.SniperBullet:
				bullet = new LineModelBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
				break;
			case BulletName.TankBullet:
				bullet = new ParabolaBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
				break;
			case BulletName.DragonBullet:
				bullet = new LineBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
				break;
			case BulletName.Command_fly:
				bullet = new LineBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
				break;
			case BulletName.Frost_fly:
				bullet = new LineBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
				break;
            case BulletName.MageBullet:
                bullet = new LineBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
                break;
            case BulletName.PriestBullet:
                bullet = new LineBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
                break;
            case BulletName.AirCraftBullet:
                bullet = new LineBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
                break;
            case BulletName.AABullet:
                bullet = new LineBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
                break;
            case BulletName.ArrowBullet:
                bullet = new LineModelBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
                break;
            case BulletName.BombBullet:
                bullet = new ParabolaBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
                break;
            case BulletName.CannonBullet:
                bullet = new ParabolaBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
                break;
            case BulletName.LightingBullet:
                bullet = new LightingBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
                break;
            case BulletName.BowBullet:
                bullet = new LineModelBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
                break;
            case BulletName.FrostBullet:
                // FrostBullet gets a bullet with no visual that still runs the straight-line
                // flight.
                bullet = new NullBullet(role, startPos, endPos, theWidthAndHeight, theWidthAndHeight, bulletName);
                break;
			default:
				// The raw value is logged before the throw so the unexpected number shows up in
				// the log.
				DebugLog.Log(bulletName);
				throw new ArgumentOutOfRangeException("bulletName");
		}
        // Init must run after construction so subclass fields such as the direction are set before
        // the visual is built.
        if (bullet != null)
            bullet.Init(bulletName);
		return bullet;
	}
}
