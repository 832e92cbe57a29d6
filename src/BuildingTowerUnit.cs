/*
 * Runs a tower building's combat unit as a Soldier subclass. It loads attack stats and hit points
 * from per-level tower property tables chosen by tower type, places its sprite on a building tile,
 * turns the turret toward an aim angle in 15-degree steps, and plays a short scale pulse after
 * firing. Target picking goes through TowerAttackHelper, whose update methods must run in a set
 * order: UpdateSoldierBigestTargetValue fills the in-range lists that UpdateClosestSoldier and
 * UpdateSoldierClump then scan. The SeekSurroundEnemy methods fill one shared list and sort
 * against a static reference point, so each call overwrites the list the previous call returned.
 * When the building has a combined attachment sprite, flipping, clip playing, the pulse and the
 * trigger point all act on that attachment instead of the base sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerate.Type;
using AutoGenerate.Data;

class BuildingTowerUnit : Soldier
{

    /// <summary>
    /// Minimum time that must build up in delta before Update takes one 15-degree rotation step; a
    /// 180-degree turn is 12 steps, so it takes at least 12 × 0.07 = 0.84 s.
    /// </summary>
    private const float fixDelta = 0.07f;
    /// <summary>
    /// Current facing in degrees, a multiple of 15 when started at 135. Values up to 180 play the
    /// clip of that angle unflipped, and larger values play the clip for 360 minus the angle,
    /// mirrored.
    /// </summary>
    public int Orientation = 135;
    /// <summary>
    /// Target facing set by SetSwirling; Update moves Orientation toward it only while needRotate
    /// is true.
    /// </summary>
    private int AimOrientation = 135;
    /// <summary>
    /// Numeric building type; the stat switches handle 12 through 18, which map in order to the
    /// Tower1 through Tower7 property tables.
    /// </summary>
    private readonly int _towerType;

    /// <summary>
    /// Same object as the base _controller, kept with its concrete type for pause calls; it is null
    /// until CreateController runs.
    /// </summary>
    private ControllerTower _controllerTower;
    /// <summary>
    /// Owning building, which holds the attachment sprite, the isCombine and isAttached flags and
    /// the placement offsets; most members dereference it without a null check.
    /// </summary>
    private readonly BuildingBase _towerBuilding;
    /// <summary>
    /// Reused result buffer for both SeekSurroundEnemy methods; callers receive this same list, not
    /// a copy.
    /// </summary>
    private readonly List<Unit> _enemys = new List<Unit>();

    /// <summary>
    /// Set true by InitSoldierProperty for types 13 and 15 only, and never reset there.
    /// </summary>
    public bool needRotate;
    /// <summary>
    /// Seconds built up since the last rotation step; it is cleared after each step.
    /// </summary>
    private float delta;
    /// <summary>
    /// Only filled for type 18; it stays 0 for every other type.
    /// </summary>
    private float _tower7PauseTime;
    /// <summary>
    /// Holds the results of the last target scan, which the seek methods read right after
    /// refreshing them.
    /// </summary>
    private readonly TowerAttackHelper _attackHelper = new TowerAttackHelper();

    //开火细节
    private bool _isRecoil;//是否开火
    private float _recoilScale;//开火位移值
    /// <summary>
    /// SetRecoil multiplies this by Time.timeScale, while Update advances _recoilDeltaTime by dt.
    /// </summary>
    private float _recoilTime;//开火后复原的时间
    private float _recoilDeltaTime;//开火后到现在的时间
    /// <summary>
    /// The x component may be negative when the attachment is mirrored, so Update restores its
    /// magnitude with Mathf.Abs and takes the sign from Orientation.
    /// </summary>
    private Vector3 _recoilBakScale;//备份的复原scale

    /// <summary>
    /// Passes towerType as the base type id along with UnitType.Tower, and keeps the owning
    /// building for later placement and stat lookups.
    /// </summary>
    public BuildingTowerUnit(Role role, Vector3 pos, int row, int col, int towerType, int level, BuildingBase towerBuilding)
        : base(role, pos, row, col, towerType, level, UnitType.Tower)
    {
        _towerType = towerType;
        _level = level;
        _towerBuilding = towerBuilding;
    }

    /// <summary>
    /// Reference point read by the static CompareUnitDist. It must be set right before each Sort,
    /// and it is shared by all tower instances.
    /// </summary>
    private static Vector3 _comparePos=Vector3.zero;

    /// <summary>
    /// If the unit sprite has children, wires the child named UnitResourceName + "Attachment" into
    /// the building as its attachment. isCombine is set only when that child carries a
    /// tk2dAnimatedSprite. The unit object is then parented under root and placed at the tile
    /// polygon's center plus the building's offset.
    /// </summary>
    public void AssignBuilding(Transform root,Tile blockTile)
    {
		float a=Level.Instance.gameScene.sceneMap.buildCellSize;
		if (animatedSprite.transform.GetChildCount() > 0)
		{
			_towerBuilding.Attachment = animatedSprite.transform.Find(UnitResourceName + "Attachment").gameObject;
			_towerBuilding.attachedAnimatedSprite = _towerBuilding.Attachment.GetComponent("tk2dAnimatedSprite") as tk2dAnimatedSprite;
			// If isCombine is still false at this point, GetTrigerrPos returns the base sprite's
			// trigger point, so the attachment sits on the base sprite's trigger.
			_towerBuilding.Attachment.transform.position = GetTrigerrPos();
			if (_towerBuilding.attachedAnimatedSprite != null)
			{
				// Scale is six times the build cell size, so a cell size of 0.5 gives (3, 3). The
				// two-argument Vector3 leaves z at 0.
				_towerBuilding.attachedAnimatedSprite.scale = new Vector3(6*a,6*a);
				_towerBuilding.attachedAnimatedSprite.color = ConfigManager.Instance.NowSceneColor;
				_towerBuilding.attachedAnimatedSprite.RefreshGeometry();
				_towerBuilding.isCombine = true;
			}
			// isAttached is set whenever the child exists, even if it has no animated sprite and
			// isCombine stays false.
			_towerBuilding.isAttached = true;
		}

		_unitObj.transform.parent=root.transform;
		// The tile polygon's center plus the building's PosX/PosY/PosZ offset gives the world
		// position.
		_unitObj.transform.position = blockTile.GetPoly().Center+ new Vector3(_towerBuilding.PosX, _towerBuilding.PosY, _towerBuilding.PosZ);
        if (_unitObj.transform.childCount > 0)
        {
            Transform child = _unitObj.transform.GetChild(0);
            // Moves the first child to the unit's own origin so it is drawn at the position set
            // above.
            child.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Starts a scale pulse on the attachment: it saves the current scale, then grows x and y by
    /// scale, so (3, 3) with scale 0.5 becomes (3.5, 3.5). It is ignored while a pulse is running
    /// or when there is no attachment sprite.
    /// </summary>
    public void SetRecoil(float scale, float time = .5f)
    {
        if (_isRecoil || _towerBuilding.attachedAnimatedSprite == null)
            return;
        _recoilScale = scale;
        _recoilTime = time * Time.timeScale;
        _recoilDeltaTime = 0;
        _isRecoil = true;
        _recoilBakScale = _towerBuilding.attachedAnimatedSprite.scale;
        _towerBuilding.attachedAnimatedSprite.scale = new Vector3(_towerBuilding.attachedAnimatedSprite.scale.x + _recoilScale, _towerBuilding.attachedAnimatedSprite.scale.y + _recoilScale);
    }

    /// <summary>
    /// Stats are loaded first because ControllerTower is built with _DamageType, which
    /// InitSoldierProperty fills in.
    /// </summary>
    protected override void CreateController()
    {
        InitSoldierProperty();
        _controller = _controllerTower = new ControllerTower(_unitObj, _DamageType);
    }

    /// <summary>
    /// Clears the helper's in-range lists and closest soldier; the clump results are not touched.
    /// </summary>
    public void Clean()
    {
        _attackHelper.Clean();
    }

    protected override string UnitResourceName
    {
        // Looks up the animation base name in the building defines for _towerType cast to
        // BuildingType; AssignBuilding also uses it to find the attachment child.
        get { return CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((BuildingType)_towerType).AnimationBaseName; }
    }
    /// <summary>
    /// With a combined attachment, mirrors it by negating its x scale only when the requested state
    /// differs from _isFlip, so repeated calls with the same value do nothing. Without one, defers
    /// to the base sprite flip.
    /// </summary>
    public override void SetFlip(bool f)
    {
        if (_towerBuilding.isCombine)
        {
            if (_towerBuilding.attachedAnimatedSprite != null && f != _isFlip)
            {
                _towerBuilding.attachedAnimatedSprite.scale = new Vector3(-_towerBuilding.attachedAnimatedSprite.scale.x, _towerBuilding.attachedAnimatedSprite.scale.y, _towerBuilding.attachedAnimatedSprite.scale.z);
                _isFlip = f;
            }
        }
        else
        {
            base.SetFlip(f);
        }
    }

    public void SetSwirling(int aimOrientation)
    {
        // Only records the target. Update turns toward it, and only when needRotate is set.
        AimOrientation = aimOrientation;
    }

    /// <summary>
    /// After the base update, advances any running scale pulse, then takes at most one rotation
    /// step toward AimOrientation.
    /// </summary>
    public override void Update(float dt)
    {
        base.Update(dt);
        if (_isRecoil)
        {
            if (_recoilDeltaTime < _recoilTime)
            {
                // Blends the attachment's current y scale, weighted by the remaining time, with
                // the saved magnitude, weighted by the elapsed time. Saved 3, bumped to 3.5, time
                // 0.5, dt 0.1: frame one gives 3.5, frame two 3.5×0.4/0.5 + 3×0.1/0.5 = 3.4, frame
                // three 3.4×0.3/0.5 + 3×0.2/0.5 = 3.24.
                float value = _towerBuilding.attachedAnimatedSprite.scale.y * (_recoilTime - _recoilDeltaTime) / _recoilTime + Mathf.Abs(_recoilBakScale.x) * _recoilDeltaTime / _recoilTime;
                // The sign of x follows the facing, so a mirrored turret stays mirrored while it
                // pulses.
                if (Orientation <= 180)
                {
                    _towerBuilding.attachedAnimatedSprite.scale = new Vector3(value, value);
                }
                else
                {
                    _towerBuilding.attachedAnimatedSprite.scale = new Vector3(-value, value);
                }
                _recoilDeltaTime += dt;
            }
            else
            {
                // When time is up, restores the saved scale, with x signed by the facing, and
                // clears the flag so SetRecoil accepts a new pulse.
                _towerBuilding.attachedAnimatedSprite.scale = new Vector3(Orientation <= 180 ? Mathf.Abs(_recoilBakScale.x) : -Mathf.Abs(_recoilBakScale.x), _recoilBakScale.y, _recoilBakScale.z);
                _isRecoil = false;
            }
        }
        if (needRotate)
        {
            if (Orientation != AimOrientation)
            {
                delta += dt;
                if (delta > fixDelta)
                {
                    // Picks the shorter way around. At 135 aiming at 300, the gap of 165 is at
                    // most 180, so it steps +15. At 30 aiming at 300, the gap of 270 goes the
                    // other way: 15, 0, then -15 wraps to 345, and it goes down to 300.
                    if ((AimOrientation > Orientation && AimOrientation - Orientation <= 180) ||
                        (AimOrientation < Orientation && Orientation - AimOrientation >= 180))
                    {
                        Orientation += 15;
                    }
                    else
                    {
                        Orientation -= 15;
                    }
                    if (Orientation > 360)
                    {
                        Orientation -= 360;
                    }
                    if (Orientation < 0)
                    {
                        Orientation += 360;
                    }
                    // Angles up to 180 play the clip named by the angle, unflipped.
                    if (Orientation <= 180)
                    {
                        SetFlip(false);
                        _towerBuilding.PlayShaderEffect(BuildingBase.ShaderEffect.Default);
                        PlayClip(Orientation.ToString());
                    }
                    else
                    {
                        // Mirrored side: 300 plays clip "60" and then flips, reusing the left-side
                        // art.
                        int tempOrientation = 360 - Orientation;
                        _towerBuilding.PlayShaderEffect(BuildingBase.ShaderEffect.Default);
                        PlayClip(tempOrientation.ToString());
                        SetFlip(true);
                    }
                    // Reset only after a step, so a long frame still moves just 15 degrees.
                    delta = 0;
                }
            }
        }
    }

    /// <summary>
    /// With a combined attachment, plays the clip on it with the building level appended, so clip
    /// "60" at building level 3 becomes "60_3". Otherwise the AnimationManager plays it on this
    /// unit.
    /// </summary>
    public override void PlayClip(string clipname, float speedScale = 1f)
    {
        if (_towerBuilding.isCombine)
        {
            _towerBuilding.attachedAnimatedSprite.Play(clipname + "_" + _towerBuilding.BuildingLevel.ToString(), speedScale, false);
        }
        else
            AnimationManager.Instance.Play(this, clipname, speedScale);
    }

    public void UpdataSoldierProperty()
    {
        // Re-reads all stats for the current _level, for example after TowerLevel is changed.
        InitSoldierProperty();
    }

    public BuildingType GetTowerType
    {
        get { return (BuildingType)_towerType; }
    }

    /// <summary>
    /// Level 0 is treated as 1 before any lookup. The bullet comes from the building defines of the
    /// owning building's type, and the other stats come from the property table picked by
    /// _towerType. Types outside 12–18 leave the previous stat values as they were.
    /// </summary>
    protected override void InitSoldierProperty()
    {
        if (_level == 0)
        {
            _level = 1;
        }
        var building = BuildingFactory.GetBuildingDefines(this._towerBuilding.BuildingType);
        _bulletName = (int)building.BulletName;
        switch (_towerType)
        {
            // Type 12 reads the Tower1 table; each later case moves one table up, through type 18
            // reading Tower7.
            case 12:
                _DPS = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(_level).Dps;
                _attackRange = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(_level).Range;
                _attackPerSecond = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(_level).AttackPerSecond;
                _Radius = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(_level).Radius;
                _AoeLimit = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(_level).AoeLimit;
                _DamageType = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(_level).DamageType;
                _TargetType = CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(_level).TargetType;
                break;
            case 13:
                // Types 13 and 15 are the only ones that turn toward targets.
                needRotate = true;
                _DPS = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(_level).Dps;
                _attackRange = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(_level).Range;
                _attackPerSecond = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(_level).AttackPerSecond;
                _Radius = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(_level).Radius;
                _AoeLimit = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(_level).AoeLimit;
                _DamageType = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(_level).DamageType;
                _TargetType = CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(_level).TargetType;
                break;
            case 14:
                _DPS = CharacterDefineData.Instance.Manager.Tower3PropertyData.GetPropertyByKeyName(_level).Dps;
                _attackRange = CharacterDefineData.Instance.Manager.Tower3PropertyData.GetPropertyByKeyName(_level).Range;
                _attackPerSecond = CharacterDefineData.Instance.Manager.Tower3PropertyData.GetPropertyByKeyName(_level).AttackPerSecond;
                _Radius = CharacterDefineData.Instance.Manager.Tower3PropertyData.GetPropertyByKeyName(_level).Radius;
                _AoeLimit = CharacterDefineData.Instance.Manager.Tower3PropertyData.GetPropertyByKeyName(_level).AoeLimit;
                _DamageType = CharacterDefineData.Instance.Manager.Tower3PropertyData.GetPropertyByKeyName(_level).DamageType;
                _TargetType = CharacterDefineData.Instance.Manager.Tower3PropertyData.GetPropertyByKeyName(_level).TargetType;
                break;
            case 15:
                needRotate = true;
                _DPS = CharacterDefineData.Instance.Manager.Tower4PropertyData.GetPropertyByKeyName(_level).Dps;
                _attackRange = CharacterDefineData.Instance.Manager.Tower4PropertyData.GetPropertyByKeyName(_level).Range;
                _attackPerSecond = CharacterDefineData.Instance.Manager.Tower4PropertyData.GetPropertyByKeyName(_level).AttackPerSecond;
                _Radius = CharacterDefineData.Instance.Manager.Tower4PropertyData.GetPropertyByKeyName(_level).Radius;
                _AoeLimit = CharacterDefineData.Instance.Manager.Tower4PropertyData.GetPropertyByKeyName(_level).AoeLimit;
                _DamageType = CharacterDefineData.Instance.Manager.Tower4PropertyData.GetPropertyByKeyName(_level).DamageType;
                _TargetType = CharacterDefineData.Instance.Manager.Tower4PropertyData.GetPropertyByKeyName(_level).TargetType;
                break;
            case 16:
                _DPS = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(_level).Dps;
                _attackRange = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(_level).Range;
                _attackPerSecond = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(_level).AttackPerSecond;
                _Radius = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(_level).Radius;
                _AoeLimit = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(_level).AoeLimit;
                _DamageType = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(_level).DamageType;
                _TargetType = CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(_level).TargetType;
                break;
            case 17:
                _DPS = CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(_level).Dps;
                _attackRange = CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(_level).Range;
                _attackPerSecond = CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(_level).AttackPerSecond;
                _Radius = CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(_level).Radius;
                _AoeLimit = CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(_level).AoeLimit;
                _DamageType = CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(_level).DamageType;
                _TargetType = CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(_level).TargetType;
                break;
            case 18:
                _DPS = CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(_level).Dps;
                _attackRange = CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(_level).Range;
                _attackPerSecond = CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(_level).AttackPerSecond;
                _Radius = CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(_level).Radius;
                _AoeLimit = CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(_level).AoeLimit;
                _DamageType = CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(_level).DamageType;
                _TargetType = CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(_level).TargetType;
                // PauseTime exists only in the Tower7 table and is read by GetTower7PauseTime.
                _tower7PauseTime = CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(_level).PauseTime;
                break;
        }
        // Derived after the switch so it uses the newly loaded DPS and attack rate.
        _damagePerAttack = DamagePerAttack;
    }

    protected override int HpMax
    {
        get 
        {
            // Hit points for the current level come from the same type-to-table mapping; any type
            // outside 12–18 gives 0.
            switch (_towerType)
            {
                case 12:
                    return CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(_level).Hitpoints;
                case 13:
                    return CharacterDefineData.Instance.Manager.Tower2PropertyData.GetPropertyByKeyName(_level).Hitpoints;
                case 14:
                    return CharacterDefineData.Instance.Manager.Tower3PropertyData.GetPropertyByKeyName(_level).Hitpoints;
                case 15:
                    return CharacterDefineData.Instance.Manager.Tower4PropertyData.GetPropertyByKeyName(_level).Hitpoints;
                case 16:
                    return CharacterDefineData.Instance.Manager.Tower5PropertyData.GetPropertyByKeyName(_level).Hitpoints;
                case 17:
                    return CharacterDefineData.Instance.Manager.Tower6PropertyData.GetPropertyByKeyName(_level).Hitpoints;
                case 18:
                    return CharacterDefineData.Instance.Manager.Tower7PropertyData.GetPropertyByKeyName(_level).Hitpoints;
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// Takes a world point, not a direction, and measures the offset from the tower on the x-z
    /// plane. Acos of its dot with the diagonal (-1, 1)/√2 gives 0–180 degrees. When x + z &lt; 0
    /// the angle is mirrored to 360 minus it, and the result is truncated down to a multiple of 15.
    /// </summary>
    public int GetTowerTargetOrientation(Vector3 dir)
    {
        Vector2 dirVec = new Vector2((dir - Position).x, (dir - Position).z);
        // Worked offsets: (-1, 1) gives 0, (1, 1) gives 90 and (1, -1) gives 180; 1.414214 is √2.
        float result = Mathf.Acos((-dirVec.x + dirVec.y) / (1.414214f * dirVec.magnitude)) * Mathf.Rad2Deg;
        if (-dirVec.y - dirVec.x > 0)
        {
            // Offset (-1, -1) first gives 90, then, since -(-1) - (-1) = 2 > 0, becomes 270.
            result = 360 - result;
        }
        // Integer division floors to a multiple of 15, so 97.4 gives 97 / 15 × 15 = 90; results
        // match the rotation step size.
        var result2 = ((int)result / 15) * 15;

        return result2;
    }
	private Vector3 GetBaseTriggerPos()
	{
		// Moves out from Position along the sprite transform's up and right axes by differences of
		// the corner values scaled by the normalised triggerPos. The sprite's own flipped flag
		// swaps which corner pair is used, and _isFlip negates the right-axis term, mirroring the
		// point sideways.
		Vector4 pos = animatedSprite.GetPositionCorner();
		Vector2 triggerPos = animatedSprite.triggerPos;
		if (_isFlip)
		{
			if (animatedSprite.flipped)
			{
				return Position + (pos.x - pos.y) * triggerPos.y * _animatedSpriteTransformCatch.up - (pos.z - pos.w) * triggerPos.x * _animatedSpriteTransformCatch.right;
			}
			else
			{
				return Position + (pos.w - pos.z) * triggerPos.y * _animatedSpriteTransformCatch.up - (pos.y - pos.x) * triggerPos.x * _animatedSpriteTransformCatch.right;
			}
		}
		else
		{
			if (animatedSprite.flipped)
			{
				return Position + (pos.x - pos.y) * triggerPos.y * _animatedSpriteTransformCatch.up + (pos.z - pos.w) * triggerPos.x * _animatedSpriteTransformCatch.right;
			}
			else
			{
				return Position + (pos.w - pos.z) * triggerPos.y * _animatedSpriteTransformCatch.up + (pos.y - pos.x) * triggerPos.x * _animatedSpriteTransformCatch.right;
			}
		}
	}
    public override Vector3 GetTrigerrPos()
    {
        // With a combined attachment, adds the attachment's own trigger offset, found the same way
        // from its corners and transform, to the base trigger point. Without one, returns the base
        // trigger point alone.
        if (_towerBuilding.isCombine)
        {
            Vector3 basePos = GetBaseTriggerPos();
            Vector4 pos = _towerBuilding.attachedAnimatedSprite.GetPositionCorner();
            Vector2 triggerPos = _towerBuilding.attachedAnimatedSprite.triggerPos;
            if (_isFlip)
            {
                if (_towerBuilding.attachedAnimatedSprite.flipped)
                {
                    return basePos + (pos.x - pos.y) * triggerPos.y * _towerBuilding.attachedAnimatedSprite.transform.up - (pos.z - pos.w) * triggerPos.x * _towerBuilding.attachedAnimatedSprite.transform.right;
                }
                else
                {
                    return basePos + (pos.w - pos.z) * triggerPos.y * _towerBuilding.attachedAnimatedSprite.transform.up - (pos.y - pos.x) * triggerPos.x * _towerBuilding.attachedAnimatedSprite.transform.right;
                }
            }
            else
            {
                if (_towerBuilding.attachedAnimatedSprite.flipped)
                {
                    return basePos + (pos.x - pos.y) * triggerPos.y * _towerBuilding.attachedAnimatedSprite.transform.up + (pos.z - pos.w) * triggerPos.x * _towerBuilding.attachedAnimatedSprite.transform.right;
                }
                else
                {
                    return basePos + (pos.w - pos.z) * triggerPos.y * _towerBuilding.attachedAnimatedSprite.transform.up + (pos.y - pos.x) * triggerPos.x * _towerBuilding.attachedAnimatedSprite.transform.right;
                }
            }
        }
        else
        {
            return GetBaseTriggerPos();
        }
    }

    public int TowerLevel
    {
        get { return _level; }
        // Setting the level does not reload stats; call UpdataSoldierProperty afterwards.
        set { _level = value; }
    }

    protected override float AttackPerSecond { get { return _attackPerSecond; } }
    protected override int DamagePerAttack
    {
        // Truncated to int: DPS 50 at 2 attacks per second gives 25, and at 0.8 per second 62.5
        // becomes 62.
        get { return (int)(_DPS / _attackPerSecond); }
    }

    public int GetDPS
    {
        get { return _DPS; }
    }

    public DamageType GetDamageType
    {
        get { return _DamageType; }
    }

    public TargetType GetTargetType
    {
        get { return _TargetType; }
    }

    /// <summary>
    /// 临时用下
    /// </summary>
    public PropertyBase GetPropertyData(int level)
    {
        // Looks up the given level in the Tower1 property table; _towerType and _level are not
        // used.
        return CharacterDefineData.Instance.Manager.Tower1PropertyData.GetPropertyByKeyName(level);
    }


    public float GetTower7PauseTime
    {
        // Stays 0 unless the tower type is 18.
        get { return _tower7PauseTime; }
    }

    public Unit SingleSeekEnemy()
    {
        // Returns null when there is no attacking role, no troops or all troops are dead; the
        // helper scan below relies on these being present.
        if (Level.Instance.AttackRole == null)
        {
            return null;
        }
        if (Level.Instance.AttackRole.Troops == null || Level.Instance.AttackRole.Troops.AllTroopsDead())
        {
            return null;
        }

        // Order matters: the first call builds the in-range lists and highest soldier priority
        // that UpdateClosestSoldier filters on.
        _attackHelper.UpdateSoldierBigestTargetValue(this);
        _attackHelper.UpdateClosestSoldier(this);

        HeroBase hero = Level.Instance.AttackRole.Troops.dropedHero;
        float heroDist = -1;
        // The hero is chosen over soldiers only when its TargetValue is strictly above the best
        // in-range soldier's, so hero 5 against soldier 3 picks the hero and a tie at 3 keeps
        // soldiers. The tower must also not target air only.
        if (hero != null && !hero.IsDead() && hero.GetIsActive() && _TargetType!=TargetType.Air && hero.TargetValue > _attackHelper.soldierBigestTargetValue)
        {
            Vector3 towerToHero = hero.Position - Position;
            // Height is dropped so only ground distance counts, and squared lengths avoid a square
            // root.
            towerToHero.y = 0;
            if (towerToHero.sqrMagnitude <= Range * Range)
            {
                return hero;
            }
        }
        if (heroDist < 0 || heroDist > _attackHelper.minSoldierDist)
        {
            // Falls back to the nearest soldier among those with the top priority, which is null
            // when no soldier is in range.
            return _attackHelper.closestSoldier;
        }
        return hero;
    }

    /// <summary>
    /// Same checks and hero rule as SingleSeekEnemy, but the soldier fallback is the one with the
    /// most neighbours, from UpdateSoldierClump.
    /// </summary>
    public Unit AoeSeekEnemy()
    {
        if (Level.Instance.AttackRole == null)
        {
            return null;
        }
        if (Level.Instance.AttackRole.Troops == null || Level.Instance.AttackRole.Troops.AllTroopsDead())
        {
            return null;
        }

        _attackHelper.UpdateSoldierBigestTargetValue(this);
        _attackHelper.UpdateClosestSoldier(this);
        // Must follow UpdateSoldierBigestTargetValue, since the clump count only scans the
        // in-range list built there.
        _attackHelper.UpdateSoldierClump(this);

        //hero
        HeroBase hero = Level.Instance.AttackRole.Troops.dropedHero;
        int heroClumpNum = -1;
        if (hero != null && !hero.IsDead() && hero.GetIsActive() && TargetType != TargetType.Air && hero.TargetValue > _attackHelper.soldierBigestTargetValue)
        {
            Vector3 towerToHero = hero.Position - Position;
            towerToHero.y = 0;
            if (towerToHero.sqrMagnitude <= Range * Range)
            {
                return hero;
            }
        }
        if (heroClumpNum < 0 || heroClumpNum < _attackHelper.maxClumpNum)
        {
            // Returns the clump leader, which is null when no soldier is in range.
            return _attackHelper.maxClumpSoldier;
        }
        return hero;
    }

    /// <summary>
    /// Collects other live, active units within _Radius of targetEnemy on the x-z plane and keeps
    /// at most _AoeLimit of them, nearest first. It then appends targetEnemy, so the list holds up
    /// to _AoeLimit + 1 units with the target last. When there are no troops the list comes back
    /// empty, without the target.
    /// </summary>
    public List<Unit> SeekSurroundEnemy(Unit targetEnemy)
    {
        _enemys.Clear();
        if (Level.Instance.AttackRole == null || Level.Instance.AttackRole.Troops == null ||
            Level.Instance.AttackRole.Troops.AllTroopsDead())
        {
            return _enemys;
        }

        //hero
        HeroBase hero = Level.Instance.AttackRole.Troops.dropedHero;
        List<Soldier> soldierArray = Level.Instance.AttackRole.Troops.dropedSoldiers;  //包括山坳士兵

        // Squared radius, matched against squared ground distances.
        float psybombRadiusSqr = _Radius * _Radius;
        if (hero != null && !hero.IsDead() && hero.GetIsActive() && hero != targetEnemy && TargetType != TargetType.Air)
        {
            Vector3 heroDist = hero.Position - targetEnemy.Position;
            heroDist.y = 0;
            if (heroDist.sqrMagnitude <= psybombRadiusSqr)
            {
                _enemys.Add(hero);
            }
        }

        //soldier
        foreach (var s in soldierArray)
        {
            if (s != null && !s.IsDead() && s.GetIsActive() && s != targetEnemy)
            {
                // A soldier counts when the tower targets Both or exactly the soldier's
                // TroopSelfType.
                if (TargetType == TargetType.Both || TargetType == s.TroopSelfType)
                {
                    Vector3 soldierDist = s.Position - targetEnemy.Position;
                    soldierDist.y = 0;
                    if (soldierDist.sqrMagnitude <= psybombRadiusSqr)
                    {
                        _enemys.Add(s);
                    }
                }
            }
        }

        if (_enemys.Count > _AoeLimit)
        {
            // Must be set before Sort because CompareUnitDist is static and reads it. Example:
            // limit 3 and 5 neighbours means sort by distance to the target, drop the 2 farthest,
            // then add the target.
            _comparePos = targetEnemy.Position;
            _enemys.Sort(CompareUnitDist);
            _enemys.RemoveRange(_AoeLimit, _enemys.Count - _AoeLimit);
        }
        _enemys.Add(targetEnemy);

        return _enemys;
    }

    /// <summary>
    /// Same as SeekSurroundEnemy, but distances are measured from the tower's own transform
    /// position rather than from the target, and the hero is taken without the air-only check.
    /// </summary>
    public List<Unit> SeekSurroundEnemyTower7(Unit targetEnemy)
    {
        _enemys.Clear();
        if (Level.Instance.AttackRole == null || Level.Instance.AttackRole.Troops == null ||
            Level.Instance.AttackRole.Troops.AllTroopsDead())
        {
            return _enemys;
        }

        //hero
        HeroBase hero = Level.Instance.AttackRole.Troops.dropedHero;
        List<Soldier> soldierArray = Level.Instance.AttackRole.Troops.dropedSoldiers;  //包括山坳士兵

        Vector3 tower7Position = _unitObj.transform.position;
        float psybombRadiusSqr = _Radius * _Radius;
        if (hero != null && !hero.IsDead() && hero.GetIsActive() && hero != targetEnemy)
        {
            Vector3 heroDist = hero.Position - tower7Position;
            heroDist.y = 0;
            if (heroDist.sqrMagnitude <= psybombRadiusSqr)
            {
                _enemys.Add(hero);
            }
        }

        //soldier
        foreach (var s in soldierArray)
        {
            if (s != null && !s.IsDead() && s.GetIsActive() && s != targetEnemy)
            {
                if (TargetType == TargetType.Both || TargetType == s.TroopSelfType)
                {
                    Vector3 soldierDist = s.Position - tower7Position;
                    soldierDist.y = 0;
                    if (soldierDist.sqrMagnitude <= psybombRadiusSqr)
                    {
                        _enemys.Add(s);
                    }
                }
            }
        }

        if (_enemys.Count > _AoeLimit)
        {
            _comparePos = tower7Position;
            _enemys.Sort(CompareUnitDist);
            _enemys.RemoveRange(_AoeLimit, _enemys.Count - _AoeLimit);
        }
        _enemys.Add(targetEnemy);

        return _enemys;
    }

    /// <summary>
    /// Orders units by squared ground distance to _comparePos, nearest first. Equal distances
    /// return 0, and List.Sort is not stable, so tied units may come out in any order.
    /// </summary>
    static int CompareUnitDist(Unit u1, Unit u2)
    {
        Vector3 dist1 = u1.Position - _comparePos;
        dist1.y = 0;

        Vector3 dist2 = u2.Position - _comparePos;
        dist2.y = 0;

        if (dist1.sqrMagnitude > dist2.sqrMagnitude)
            return 1;
        else if (dist1.sqrMagnitude < dist2.sqrMagnitude)
            return -1;
        return 0;
    }

    public bool TowerWithinRange(Vector3 TargetPos)
    {
        // True when the ground distance to the point is at most Range; a point exactly on the
        // boundary counts as in range.
        Vector3 towerToTarget = TargetPos - Position;
        towerToTarget.y = 0;
        float rangeSqr = Range;
        if (towerToTarget.sqrMagnitude <= rangeSqr * rangeSqr)
        {
            return true;
        }
        return false;
    }

    public void SetPauseAITime(float time)
    {
        // Needs CreateController to have run first, since _controllerTower is null before then.
        _controllerTower.SetPauseAITime(time);
    }

    public bool IsDeadTower()
    {
        // Dead state follows the owning building being destroyed.
        return _towerBuilding.IsDestroyed();
    }

    public BuildingBase TowerBuilding
    {
        get { return _towerBuilding; }
    }

    //is use for net tower upgrade
    public bool TowerIsUpgrading()
    {
        // Returns false when there is no owning building.
        if (_towerBuilding != null)
        {
            return _towerBuilding.IsUpgrading();
        }
        return false;
    }

    public float GetPauseTime
    {
        get
        {
            // Returns 0 before the controller exists.
            if (_controllerTower != null)
            {
                return _controllerTower.GetPauseTime;
            }
            return 0f;
        }
    }
}

/// <summary>
/// Holds the results of one target scan, shared with the tower through public fields.
/// UpdateSoldierBigestTargetValue must run first, since UpdateClosestSoldier and UpdateSoldierClump
/// only walk the lists it fills.
/// </summary>
class TowerAttackHelper
{
    //ranged soldier array, hp & radius
    public Soldier closestSoldier;

    /// <summary>
    /// -1 means no soldier was in range at the last scan.
    /// </summary>
    public int soldierBigestTargetValue = -1;
    /// <summary>
    /// Parallel lists: the entry at index i of rangedSoldierRangeList is the squared ground
    /// distance of rangedSoldierList[i], not a range.
    /// </summary>
    public List<Soldier> rangedSoldierList = new List<Soldier>();
    public List<float> rangedSoldierRangeList = new List<float>();
    /// <summary>
    /// Squared distance of closestSoldier, or -1 when none was found.
    /// </summary>
    public float minSoldierDist = -1;

    public Soldier maxClumpSoldier;
    /// <summary>
    /// maxClumpNum stays -1 and maxClumpSoldier null when the in-range list is empty.
    /// </summary>
    public int maxClumpNum = -1;

    public void Clean()
    {
        rangedSoldierList.Clear();
        rangedSoldierRangeList.Clear();

        closestSoldier = null;
    }

    /// <summary>
    /// Rebuilds both lists from scratch with every live, active soldier of a matching type within
    /// the tower's range, and tracks the highest TargetValue among them. Assumes the attacking role
    /// and its troops exist, which the callers check first.
    /// </summary>
    public void UpdateSoldierBigestTargetValue(BuildingTowerUnit tower)
    {
        rangedSoldierList.Clear();
        rangedSoldierRangeList.Clear();

        List<Soldier> soldierArray = Level.Instance.AttackRole.Troops.dropedSoldiers;

        //find all soldier in range 
        float rangeSqr = tower.Range;
        rangeSqr *= rangeSqr;

        soldierBigestTargetValue = -1;
        foreach (var s in soldierArray)
        {
            // Skips soldiers the tower cannot hit: dead, inactive, or of a type other than the
            // tower's target type unless it targets Both.
            if (s.IsDead() || !s.GetIsActive() || (tower.TargetType != TargetType.Both && tower.TargetType != s.TroopSelfType))
                continue;

            Vector3 towerToSoldier = s.Position - tower.Position;
            towerToSoldier.y = 0;
            if (towerToSoldier.sqrMagnitude <= rangeSqr)
            {
                rangedSoldierList.Add(s);
                rangedSoldierRangeList.Add(towerToSoldier.sqrMagnitude);

                if (s.TargetValue > soldierBigestTargetValue)
                {
                    soldierBigestTargetValue = s.TargetValue;
                }
            }
        }
    }

    /// <summary>
    /// Among the soldiers whose TargetValue equals the highest found, picks the smallest squared
    /// distance, and the strict comparison keeps the earlier one on ties. Values [3, 5, 5] with
    /// distances [1, 9, 4] pick the third soldier, with minSoldierDist 4.
    /// </summary>
    public void UpdateClosestSoldier(BuildingTowerUnit tower)
    {
        //find closest soldier
        minSoldierDist = -1f;
        closestSoldier = null;
        for (int i = 0; i < rangedSoldierList.Count; i++)
        {
            if(soldierBigestTargetValue!=rangedSoldierList[i].TargetValue)
                continue;

            if (minSoldierDist < 0 || (minSoldierDist > rangedSoldierRangeList[i]))
            {
                minSoldierDist = rangedSoldierRangeList[i];
                closestSoldier = rangedSoldierList[i];
            }
        }
    }

    /// <summary>
    /// For each in-range soldier, counts how many soldiers later in the list lie within the tower's
    /// radius of it, and keeps the soldier with the highest count, the earlier one on ties. Three
    /// soldiers all close together count 2, 1 and 0, so the first wins with 2. A lone soldier wins
    /// with 0.
    /// </summary>
    public void UpdateSoldierClump(BuildingTowerUnit tower)
    {
        //find most populous soldier
        maxClumpNum = -1;
        maxClumpSoldier = null;
        float psybombRadiusSqr = tower.Radius;
        psybombRadiusSqr *= psybombRadiusSqr;

        for (int i = 0; i < rangedSoldierList.Count; i++)
        {
            //find soldier's near soldiers
            int clumpNum = 0;
            Soldier s1 = rangedSoldierList[i];
            for (int j = i + 1; j < rangedSoldierList.Count; j++)
            {
                Soldier s2 = rangedSoldierList[j];
                Vector3 distOrigin = s2.Position - s1.Position;
                distOrigin.y = 0;
                if (distOrigin.sqrMagnitude <= psybombRadiusSqr)
                {
                    clumpNum++;
                }
            }

            if (clumpNum > maxClumpNum)
            {
                maxClumpNum = clumpNum;
                maxClumpSoldier = s1;
            }
        }
    }
}
