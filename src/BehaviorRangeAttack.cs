/*
 * Extends the attack behavior with projectiles for three shooter kinds, set by
 * SetRangeAttakUnitType. Towers fire when the state machine enters Attack, choosing launch effect,
 * recoil and end point by tower type. Soldiers and heroes fire from the animation frame callback
 * at a jittered point on the building target. One Bullet is created on the first shot and re-aimed
 * after that, and its hit callback plays sounds and effects and applies damage, with a
 * favorite-building bonus for non-tower units.
 */
using UnityEngine;
using System.Collections.Generic;

internal class BehaviorRangeAttack : BehaviorAttack
{
    /// <summary>
    /// Resource id passed to CreateBullet for towers; soldiers and heroes use their own BulletName.
    /// </summary>
    private int _bulletName;
    /// <summary>
    /// The declaration order fixes the int values used by SetRangeAttakUnitType: 0 soldier, 1 hero,
    /// 2 tower.
    /// </summary>
    public enum RangeAttakUnitType { soldier, hero, tower};
    /// <summary>
    /// One bullet is reused for every shot: it is created on first use, then re-aimed with
    /// SetStartEndPos.
    /// </summary>
    public Bullet bullet;
    private RangeAttakUnitType unitType;
	public BehaviorRangeAttack(UnitObj unit) : base(unit)
	{
	}

	protected override void GotoState(State st)
	{
		// The base transition runs first, so the base state is set before any shot.
		base.GotoState(st);
		if(st == State.Attack){

            if (unitType == RangeAttakUnitType.tower) {
                BuildingTowerUnit towerUnit = _unit.unit as BuildingTowerUnit;

                // If the target left range, became inactive or died after the state was chosen,
                // the behavior ends instead of firing.
                if (!towerUnit.TowerWithinRange(_unitTarget.Position) || !_unitTarget.GetIsActive() || _unitTarget.IsDead())
                {
                    ExecuteEnd();
                    return;
                }
                // The sound name is built from the unit name; for example, a UnitName of Tower1
                // gives sfx_tower1_attack.
                AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack", AudioManager.AudioType.sfx, false, false);



                // Only Tower2 and Tower4 recoil.
                if(towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower2 || towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower4){
                towerUnit.SetRecoil(6, 0.17f);
                }
                if (towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower5)
                {
                    if (bullet == null)
                    {
                        // Tower5 aims at the exact target position, with no random offset.
                        bullet = towerUnit.Role.CreateBullet(towerUnit.GetTrigerrPos(), _unitTarget.Position, _bulletName);
                    }
                    else
                    {
                        bullet.SetStartEndPos(towerUnit.GetTrigerrPos(), _unitTarget.Position);
                    }
                }
                else if (towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower7)
                {
                    if (bullet == null)
                    {
                        // Tower7 aims at its own position rather than at the target; who takes the
                        // damage comes from the unit list set below.
                        bullet = towerUnit.Role.CreateBullet(towerUnit.GetTrigerrPos(), towerUnit.Position, _bulletName);
                    }
                    else
                    {
                        bullet.SetStartEndPos(towerUnit.GetTrigerrPos(), towerUnit.Position);
                    }
                CameraShakeManager.Instance.playShake(CameraShakeManager.ShakeLevel.weak, 0.2f, 1);
                }
                else if (towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower4)
                {
                    // Tower4 and Tower1 play a launch effect, then aim at the target plus a random
                    // offset.
                    towerUnit.PlayPreLoadFx(FxPool.PreLoadFxName.canon_start, 1, null, -1, -1, false);
                    if (bullet == null)
                    {
                        bullet = towerUnit.Role.CreateBullet(towerUnit.GetTrigerrPos(), _unitTarget.Position + _unitTarget.GetRandomOffset(), _bulletName);
                    }
                    else
                    {
                        bullet.SetStartEndPos(towerUnit.GetTrigerrPos(), _unitTarget.Position + _unitTarget.GetRandomOffset());
                    }
                }
                else if (towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower1)
                {
                    towerUnit.PlayPreLoadFx(FxPool.PreLoadFxName.arrow_start, 1, null, -1, -1, false);

                    if (bullet == null)
                    {
                        bullet = towerUnit.Role.CreateBullet(towerUnit.GetTrigerrPos(), _unitTarget.Position + _unitTarget.GetRandomOffset(), _bulletName);
                    }
                    else
                    {
                        bullet.SetStartEndPos(towerUnit.GetTrigerrPos(), _unitTarget.Position + _unitTarget.GetRandomOffset());
                    }
                }
                else
                {
                    // Any other tower type uses the same offset aim without a launch effect.
                    if (bullet == null)
                    {
                        bullet = towerUnit.Role.CreateBullet(towerUnit.GetTrigerrPos(), _unitTarget.Position + _unitTarget.GetRandomOffset(), _bulletName);
                    }
                    else
                    {
                        bullet.SetStartEndPos(towerUnit.GetTrigerrPos(), _unitTarget.Position + _unitTarget.GetRandomOffset());
                    }
                }
               bullet.FireTarget(AttackCallback);
               // LandingPos is the target position without the offset, even when the end point has
               // one.
               bullet.LandingPos = _unitTarget.Position;
               bullet.FirerUnit = towerUnit;
               // Aoe bullets get the area target list from the base class; all others get a
               // one-element list with the current target.
               if (GetDamageType == AutoGenerate.Type.DamageType.Aoe)
               {
                   bullet.SetUnitTargets(_AorUnitTarget, _damagePerAttack);
               }
               else
               {
                   List<Unit> ls = new List<Unit>();
                   ls.Add(_unitTarget);
                   bullet.SetUnitTargets(ls, _damagePerAttack);
               }
            }
		}else if(st == State.Idle || st == State.NotSet){
            if (unitType == RangeAttakUnitType.tower)
            {
                BuildingTowerUnit towerUnit = _unit.unit as BuildingTowerUnit;
                if (towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower5)
                {
                    if (bullet != null)
                    {
                        bullet.SetVisiable(false, false);
                    }
                }
            }
		}
	}

	/// <summary>
	/// The Tower5 bullet is hidden here as well, for the case where the behavior ends without
	/// passing through Idle.
	/// </summary>
	public override void ExecuteEnd()
	{
        base.ExecuteEnd();
        if (unitType == RangeAttakUnitType.tower)
        {
            BuildingTowerUnit towerUnit = _unit.unit as BuildingTowerUnit;
            if (towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower5)
            {
                if (bullet != null)
                {
                    bullet.SetVisiable(false, false);
                }
            }
        }
	}
	
	/// <summary>
	/// Frame callback from the shooter's sprite animation. It fires soldier and hero shots at the
	/// building target, while towers fire from GotoState instead.
	/// </summary>
	protected override void AttackCallback(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
        if (this == null)
            return;
        
        if (_unit.unit.IsDead()){
        return;
        }
        if (unitType == RangeAttakUnitType.soldier){
            SoldierSniper soldier = _unit.unit as SoldierSniper;
            // A soldier with Range 0 drops its shot straight down from its own position to ground
            // level (y 0) at the same x and z.
            if (soldier.Range == 0)
            {
                    if (bullet == null)
                    {
                        bullet = soldier.Role.CreateBullet(soldier.Position, new Vector3(soldier.Position.x, 0, soldier.Position.z), soldier.BulletName);
                    }
                    else
                    {
                        bullet.SetStartEndPos(soldier.Position, new Vector3(soldier.Position.x, 0, soldier.Position.z));
                    }
            }
            else
            {
                if (soldier.UnitName.CompareTo("Tank") == 0)
                {
                    soldier.PlayPreLoadFx(FxPool.PreLoadFxName.tank_start, 1, null, -1, -1, false);
				}
                // Jitter example: with random values 0.25 and then 0.75, z is 0.25, x is 0.5 and y
                // is 1.5, giving the offset (1.5, 0.25, 0.5). Overall the offset ranges over [0,2]
                // across, [0,1] up and [-1,1] in depth.
                float z = UnityEngine.Random.value;
                float x = UnityEngine.Random.value * 2 - 1;
                float y = x +1 ;
                // Start and end are both shifted the same 10 units toward the camera along its
                // forward axis, so the flight path keeps its shape.
                Vector3 endPos = _buildingTarget.RootPostion + new Vector3(y, z, x) - Camera.mainCamera.transform.forward*10;

                if (bullet == null)
                {
                    bullet = soldier.Role.CreateBullet(soldier.GetTrigerrPos() - Camera.mainCamera.transform.forward * 10, endPos, soldier.BulletName);
                }
                else
                {
                    bullet.SetStartEndPos(soldier.GetTrigerrPos() - Camera.mainCamera.transform.forward * 10, endPos);
                }
            }
            bullet.FireTarget(AttackCallback, _buildingTarget);
        }
        else if (unitType != RangeAttakUnitType.tower){
            // Any type other than soldier or tower, meaning hero, fires the same jittered shot
            // from the hero's trigger position.
            HeroBase hero = _unit.unit as HeroBase;
            float z = UnityEngine.Random.value;
            float x = UnityEngine.Random.value * 2 - 1;
            float y = x +1 ;
            Vector3 endPos = _buildingTarget.RootPostion + new Vector3(y, z, x) - Camera.mainCamera.transform.forward*10;
            if (bullet == null)
            {
                bullet = hero.Role.CreateBullet(hero.GetTrigerrPos() - Camera.mainCamera.transform.forward * 10, endPos, hero.BulletName);
            }
            else
            {
                bullet.SetStartEndPos(hero.GetTrigerrPos() - Camera.mainCamera.transform.forward * 10, endPos);
            }
        }
        bullet.FireTarget(AttackCallback, _buildingTarget);
	}


	/// <summary>
	/// Hit callback. pos is the impact point, and target is the building that was hit, or null for
	/// unit targets.
	/// </summary>
	protected void AttackCallback(BuildingBase target, Vector3 pos)
	{
        if (this == null)
            return;
		
        if (unitType == RangeAttakUnitType.tower) {
            BuildingTowerUnit towerUnit = _unit.unit as BuildingTowerUnit;
            if (towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower2)
                AudioManager.Instance.PlayClip("sfx_tower2_hit", AudioManager.AudioType.sfx, false, false);
            else if (towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower3)
            {
                AudioManager.Instance.PlayClip("sfx_tower3_hit", AudioManager.AudioType.sfx, false, false);
            }
            _unitTarget.PlayAttackEffect(_unit.unit, pos);
        } else if (unitType == RangeAttakUnitType.soldier){
            SoldierSniper soldier = _unit.unit as SoldierSniper;
            // Soldier types 8, 6 and 7 pick hit1 or hit2 at even odds, and every type except 6
            // also shakes the camera.
            if (soldier.soldierType == 8 || soldier.soldierType == 6 || soldier.soldierType == 7)
            {
                if (UnityEngine.Random.value > 0.5)
                {
                AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack_hit1", AudioManager.AudioType.sfx, false, false);
                }
                else
                {
                AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack_hit2", AudioManager.AudioType.sfx, false, false);
                }
                if (soldier.soldierType != 6)
                {
                    CameraShakeManager.Instance.playShake(CameraShakeManager.ShakeLevel.weak, 0.5f, 1);
                }
            }
		}else if(unitType == RangeAttakUnitType.hero){
			HeroBase hero = _unit.unit as HeroBase;
            // Among heroes, only the Mage plays hit sounds.
            if (hero.HeroName == AutoGenerate.Type.HeroName.Mage)
            {
                if (UnityEngine.Random.value > 0.5)
                {
                    AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack_hit1", AudioManager.AudioType.sfx, false, true);
                }
                else
                {
                    AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack_hit2", AudioManager.AudioType.sfx, false, true);
                }
            }
		}
        // A null target means a unit was hit, so damage goes through the one-argument
        // TakeDamageTarget, which also refreshes the Tower7 targets.
        if(target == null)
        {
            TakeDamageTarget(_damagePerAttack);
        }
        else
        {
        target.PlayAttackEffect(_unit.unit, pos);
		TakeDamageTarget(_damagePerAttack, target);
        }
	}

	protected override void TakeDamageTarget(float d_damagePerAttack)
	{
		base.TakeDamageTarget(d_damagePerAttack);
		if(unitType == RangeAttakUnitType.tower){
			BuildingTowerUnit towerUnit = _unit.unit as BuildingTowerUnit;
			// After each damage pass, the Tower7 bullet's target list is set again from the
			// current Aoe list or the single target.
			if(towerUnit.GetTowerType == AutoGenerate.Type.BuildingType.Tower7){
				if (GetDamageType == AutoGenerate.Type.DamageType.Aoe)
				{
					bullet.SetUnitTargets(_AorUnitTarget, _damagePerAttack);
				}
				else
				{
					List<Unit> ls = new List<Unit>();
					ls.Add(_unitTarget);
					bullet.SetUnitTargets(ls, _damagePerAttack);
				}
			}
		}
	}

    protected void TakeDamageTarget(float d_damagePerAttack, BuildingBase target)
    {
        // Favorite-building bonus example: damage 10 with FavoriteAdvantage 1.5 deals 15. Towers
        // never get this bonus.
        if(unitType != RangeAttakUnitType.tower && target.IsMatchFavorite((int)_unit.unit.FavoriteBuildingType)){
           target.TakeDamage(d_damagePerAttack* _unit.unit.FavoriteAdvantage, _unit.unit);
        }
        else
        target.TakeDamage(d_damagePerAttack, _unit.unit);
    }

    public void SetRangeAttakUnitType(int type)
    {
        this.unitType = (RangeAttakUnitType)type;
    }
	public void SetBulletName(int bulletName){
		this._bulletName = bulletName;
	}
}
