/*
 * Base for troop units. It turns a troop type and level into combat stats, read from the troop
 * settings table and from the per-level values subclasses supply, and keeps HP and damage in step
 * with equipment and skill buffs. CreateController loads the stats before building the soldier
 * controller, and Init then caches the attack behavior so later damage buffs can be pushed to it.
 * Equipment and skill HP bonuses are kept as separate fractions and combined. Current HP is scaled
 * by the same ratio whenever the buffed maximum changes.
 */
using System;
using AutoGenerate.Data;
using AutoGenerate.Type;
using UnityEngine;

abstract class Soldier : Unit
{
    protected ControllerSoldier _controllerSoldier;
    readonly int _soldierType;
    protected int _level;
    protected float _damagePerAttack;
    protected float _attackPerSecond;
    protected float _attackRange;
    protected float _favoriteAdvantage;
    int _favoriteBuildingType;
    protected int _bulletName;
    int _targetValue;
    protected AutoGenerate.Type.TargetType _troopSelfType;

    protected int _DPS;
    protected float _Radius;
    protected int _AoeLimit;
    protected AutoGenerate.Type.DamageType _DamageType;
    protected AutoGenerate.Type.TargetType _TargetType;

    /// <summary>
    /// Max HP after buffs. Zero means not yet set, in which case SetMaxHpBuff seeds it from HpMax.
    /// </summary>
    public float BuffedHpMax = 0;
    protected bool haveEquipmentHpBuff = false;
    protected bool haveHpSkillBuf = false;
    /// <summary>
    /// Fractional HP bonus from equipment, for example 0.2 for +20%.
    /// </summary>
    float equipmentHpBuf = 0;
    /// <summary>
    /// Fractional HP bonus from skills, added to the equipment bonus.
    /// </summary>
    float skillEquipmentBuf = 0;


    /// <summary>
    /// Cached in Init and null until then, so damage buffs applied earlier only change
    /// _damagePerAttack.
    /// </summary>
    BehaviorAttack _behaviorAttack;


    public Soldier(Role role, Vector3 pos, int row, int col, int soldierType,
        int level = 0, UnitType unitType = UnitType.Common)
        : base(role, pos, row, col, unitType)
    {
        _soldierType = soldierType;
        _level = level;
    }

    /// <summary>
    /// Stats must be loaded before the controller exists.
    /// </summary>
    protected override void CreateController()
    {
        InitSoldierProperty();
        _controller = _controllerSoldier = new ControllerSoldier(this._unitObj);
    }

    public override void Init(int type)
    {
        base.Init(type);

        // Set only when the level is positive; otherwise BuffedHpMax stays 0 until the first buff
        // seeds it.
        if (this.soldierLevel > 0)
        {
            this.BuffedHpMax = this.HpMax;
        }

        // Shadows are shown only for Common units, so troops built as UnitType.Soldier get none
        // here.
        if (GetUnitType == UnitType.Common)
        {
            ShowHideShadow(true);
        }

        // Ranged soldiers use the BehaviorRangeAttack instance and others the BehaviorAttack
        // instance. The choice depends on _bulletName, so InitSoldierProperty must already have
        // run.
        if (_behaviorAttack == null && _controllerSoldier != null)
        {
            if (RangeAttack())
                _behaviorAttack = _controllerSoldier.GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack;
            else
                _behaviorAttack = _controllerSoldier.GetBehavior(typeof(BehaviorAttack)) as BehaviorAttack;
        }
    }

    public ControllerSoldier soldierController
    {
        get { return _controllerSoldier; }
    }

    /// <summary>
    /// A troop is ranged whenever its configured bullet value is positive.
    /// </summary>
    public override bool RangeAttack()
    {
        return _bulletName > 0;
    }

    protected virtual void InitSoldierProperty()
    {
        // Level 0 means take the level the owning role has researched for this troop type.
        if (_level == 0)
        {
            _level = _role.ResearchCenterManager.GetTroopData(soldierType).Level;
        }
        // HpMax and the damage and rate getters are per-level lookups, so _level must be settled
        // before these lines.
        _hp = HpMax;
        _damagePerAttack = DamagePerAttack;
        _attackPerSecond = AttackPerSecond;
        _attackRange = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)soldierType).Range;
        _favoriteBuildingType = (int)CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)soldierType).Favorite;
        _bulletName = (int)CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)soldierType).BulletName;
        _targetValue = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)soldierType).TargetValue;
        _troopSelfType = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)soldierType).TroopSelfType;
        TroopUnitScale = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)soldierType).TroopUnitScale;
        BeatBackRemove = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)soldierType).BeatBackRemove;
        BeatBackPauseTime = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)soldierType).BeatBackPauseTime;
        _favoriteAdvantage = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)soldierType).FavoriteAdvantage;
    }

    public override Favorite FavoriteBuildingType
    {
        get
        {
            return (Favorite)_favoriteBuildingType;
        }
    }

    public override float FavoriteAdvantage
    {
        get
        {
            return _favoriteAdvantage;
        }
    }

    public override float SizeAdjust
    {
        get
        {
            return CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)soldierType).SizeAdjust;
        }
    }

    #region Abstract Method

    protected abstract int HpMax { get; }
    protected abstract int DamagePerAttack { get; }
    protected abstract float AttackPerSecond { get; }

    protected override string UnitResourceName
    {
        get { return ((TroopName)_soldierType).ToString(); }
    }

    #endregion

    /// <summary>
    /// Loads the troop's sprite from the low- or normal-quality folder, chosen by the current
    /// quality setting.
    /// </summary>
    public static void PreLoadFromFile(int soldierType)
    {
        if (ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.Low)
        {
            Resources.Load("Building/tkDataLow/Sprite/" + ((TroopName)soldierType).ToString());
        }
        else
        {
            Resources.Load("Building/tkData/Sprite/" + ((TroopName)soldierType).ToString());
        }
    }

    public int soldierType
    {
        get { return _soldierType; }
    }

    public AutoGenerate.Type.TargetType TargetType
    {
        get { return _TargetType; }
    }

    public float Radius
    {
        get { return _Radius; }
    }

    public int soldierSpeed
    {
        get { return CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)_soldierType).Speed; }
    }

    public int soldierLevel
    {
        get { return _level; }
    }

    public float damagePerAttack
    {
        get { return _damagePerAttack; }
    }

    public float attackPerSecond
    {
        get { return _attackPerSecond; }
    }

    public float Range
    {
        get { return _attackRange; }
    }

    public int BulletName
    {
        get { return _bulletName; }
    }

    public int TargetValue
    {
        get { return _targetValue; }
    }

    public AutoGenerate.Type.TargetType TroopSelfType
    {
        get { return _troopSelfType; }
    }

    public BuildingCamp HousingCamp { get; set; }

    public void Move2Camp()
    {
        _controllerSoldier.Command(ControllerState.CMD.BackHome);
    }

    public void PatrolCamp()
    {
        _controllerSoldier.Command(ControllerState.CMD.PatrolCamp);
    }

    /// <summary>
    /// Uses the stored range and favorite building type, and treats the soldier as ranged when it
    /// has a bullet.
    /// </summary>
    public bool SelBuildingTarget(out BuildingBase buildingTarget)
    {
        return SelBuildingTarget(_attackRange, this._favoriteBuildingType, _bulletName > 0, out buildingTarget);
    }

    public virtual void AttackTarget()
    {
        _controllerSoldier.Command(ControllerState.CMD.Attack);
    }

    /// <summary>
    /// The no-damage flag is cleared before the base kill runs.
    /// </summary>
    public override void Kill(bool bTakeDamage = false)
    {
        _controllerSoldier.DoNotTakeDamage = false;
        base.Kill(bTakeDamage);
    }

    /// <summary>
    /// Returns 0 and changes nothing while the controller's no-damage flag is set. Otherwise, after
    /// any positive damage, the HP bar is refreshed against the buffed maximum.
    /// </summary>
    public override float TakeDamage(float damage)
    {
        if (_controllerSoldier.DoNotTakeDamage)
        {
            return 0;
        }

        DebugLog.Log("temp log for gd: hp, hpmax, hp maxbuffed: " + _hp + "'  " + HpMax + "' " + BuffedHpMax);
        damage = base.TakeDamage(damage);
        if (damage > 0)
        {
            ShowHp(Convert.ToInt32(_hp), Convert.ToInt32(this.BuffedHpMax));
        }
        return damage;
    }

    /// <summary>
    /// After the base death handling, the dropped hero's building marks and skill range are hidden
    /// once every soldier of the role is dead.
    /// </summary>
    protected override void Dead()
    {
        base.Dead();
        if (_role.Troops.dropedHero != null && _role.Troops.AllSoldierDead())
        {
            _role.Troops.dropedHero.hideCanBeSelectedBuildingsMark();
            _role.Troops.dropedHero.HideSkillRange();
        }
    }

    /// <summary>
    /// Heals up to the unbuffed HpMax and returns the amount applied. With HP 80 of 100, adding 50
    /// is cut to 20; with HP already above HpMax, the amount becomes 0.
    /// </summary>
    public virtual float Cure(float addHp)
    {
        int hpMax = HpMax;
        if (_hp + addHp > hpMax)
        {
            addHp = Math.Max(0f, hpMax - _hp);
        }
        // The float amount goes through Convert.ToInt32, which rounds to the nearest integer.
        _hp += Convert.ToInt32(addHp);
        return addHp;
    }

    /// <summary>
    /// A zero HP buff leaves the HP bonus and its flag as they were. Damage is always recomputed
    /// from the level's base value, so buffs do not stack on each other: 40 with dpsBuff 0.25 gives
    /// 50.
    /// </summary>
    public void AddBuffByEquipment(float HpBuff, float dpsBuff)
    {
        this.haveEquipmentHpBuff = HpBuff == 0 ? haveEquipmentHpBuff : true;
        if (HpBuff != 0)
        {
            this.equipmentHpBuf = HpBuff;
            SetMaxHpBuff(equipmentHpBuf + skillEquipmentBuf);
        }
        _damagePerAttack = DamagePerAttack * (1 + dpsBuff);
        if (_behaviorAttack != null)
            _behaviorAttack._damagePerAttack = _damagePerAttack;
    }

    public void RemoveBuffByEquipment()
    {
        if (haveEquipmentHpBuff == true)
        {
            this.equipmentHpBuf = 0;
            SetMaxHpBuff(equipmentHpBuf + skillEquipmentBuf);
            haveEquipmentHpBuff = false;
        }

        // Damage is reset and pushed to the attack behavior only when it differs from the base
        // value.
        if (Math.Abs(_damagePerAttack - DamagePerAttack) > 0.000001f)
        {
            _damagePerAttack = DamagePerAttack;
            if (_behaviorAttack != null)
                _behaviorAttack._damagePerAttack = _damagePerAttack;
        }
    }

    /// <summary>
    /// Replaces any earlier skill HP bonus rather than adding to it.
    /// </summary>
    public void AddBuffBySkill(float HpBuff)
    {
        this.haveHpSkillBuf = true;
        this.skillEquipmentBuf = HpBuff;
        SetMaxHpBuff(equipmentHpBuf + skillEquipmentBuf);
    }

    public void RemoveBuffBySkill()
    {
        this.haveHpSkillBuf = false;
        this.skillEquipmentBuf = 0;
        SetMaxHpBuff(equipmentHpBuf + skillEquipmentBuf);
    }

    /// <summary>
    /// Sets the buffed maximum to HpMax times one plus the combined bonus, and scales current HP by
    /// the ratio of new to old maximum. With HpMax 100, buffed maximum 100, HP 50 and a bonus of
    /// 0.3, the maximum becomes 130 and HP 65. Removing the bonus later brings HP back to 50.
    /// </summary>
    void SetMaxHpBuff(float HpBuff)
    {
        if (BuffedHpMax == 0)
        {
            BuffedHpMax = HpMax;
        }
        float dHpMaxBuff = HpMax * (1 + HpBuff);
        this._hp *= dHpMaxBuff / this.BuffedHpMax;
        this.BuffedHpMax = dHpMaxBuff;
    }
}
