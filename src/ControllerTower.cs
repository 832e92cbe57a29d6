/*
 * Runs a defense tower's targeting loop with one ranged attack behavior and two states. The
 * seekEnemy command searches for a target using the single-target or area search that matches the
 * damage type, and switches to AttackTarget when one is found. AttackTarget configures the ranged
 * behavior with the tower's bullet, range, rate and damage. Update runs the behavior and drops it
 * when it stops or when its target dies or leaves range; with no behavior it calls DoNextBehavior,
 * which issues seekEnemy again from either state. Tower5 also keeps its bullet stretched from its
 * trigger point to the target and hides it when it stops attacking.
 */
using Type = AutoGenerate.Type;
using UnityEngine;
/// <summary>
/// 建筑物控制器：防御塔
/// </summary>
class ControllerTower : ControllerBase
{
    public enum CommandType
    {
        seekEnemy = 1,
        AttackTarget,
    }

    private enum StateType
    {
        AttackTarget,
        seekEnemy,
    }

    private BuildingTowerUnit _tower;
    private Vector3 _targetPos;
    private Unit _unitTarget;
    private UnitObj _unitObj;
    private Type.DamageType _DamageType;
    /// <summary>
    /// The tower starts with no behavior, so its first Update goes straight into a target search.
    /// </summary>
    private StateType _state = StateType.AttackTarget;
    public ControllerTower(UnitObj unitObj,Type.DamageType damageType)
        : base(unitObj)
    {
        this._unitObj = unitObj;
        this._DamageType = damageType;
        this._tower = unitObj.unit as BuildingTowerUnit;
        this.AddBehavior(new BehaviorRangeAttack(this._unitObj));
        (this.GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack).SetRangeAttakUnitType(2);
    }

    /// <summary>
    /// Sets the target directly and skips the search; ReplayOp_AttackBuilding calls this for
    /// towers.
    /// </summary>
    public void ForceAttack(Unit unitTarget) 
    {
        this._unitTarget = unitTarget;
        Command((int)CommandType.AttackTarget);
    }

    public override void Command(int type)
    {
        CommandType command = (CommandType)type;
        switch (command)
        {
            case CommandType.seekEnemy:
                // During a replay, every tower except Tower5 skips its own search and stays in
                // seekEnemy, so its targets have to be set through ForceAttack.
                if (Level.Instance.IsReplay()&&_tower.GetTowerType != Type.BuildingType.Tower5)
                {
                    GotoState(StateType.seekEnemy);
                    return;
                }
                // A damage type other than Single or Aoe leaves the previous target in place.
                if (this._DamageType == Type.DamageType.Single)
                {
                    this._unitTarget = this._tower.SingleSeekEnemy();
                }
                else if (this._DamageType == Type.DamageType.Aoe)
                {
                    this._unitTarget = this._tower.AoeSeekEnemy();
                }

                if (this._unitTarget != null)
                {
                    this.Command((int)CommandType.AttackTarget);
                }
                else
                {
                    this.GotoState(StateType.seekEnemy);
                }
                break;
            case ControllerTower.CommandType.AttackTarget:
                BehaviorRangeAttack behaior = GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack;
                if (behaior != null)
                {
                    behaior.SetBulletName(_tower.BulletName);
                    // The tower never moves while attacking.
                    behaior.canMove = false;
                    behaior.SetUnitTarget(this._unitTarget, _tower.Range, _tower.attackPerSecond, _tower.damagePerAttack, _DamageType, false);
                    // Area towers get the initial splash set around the target plus a callback to
                    // recompute it, and Tower7 uses its own surround search.
                    if (_DamageType == Type.DamageType.Aoe)
                    {
                        if (_tower.GetTowerType == AutoGenerate.Type.BuildingType.Tower7)
                        {
                            behaior.SetAorAttackUnitTarget(_tower.SeekSurroundEnemyTower7(this._unitTarget));
                            behaior.SetUpdataAorTarget(_tower.SeekSurroundEnemyTower7);
                        }
                        else
                        {
                            behaior.SetAorAttackUnitTarget(_tower.SeekSurroundEnemy(this._unitTarget));
                            behaior.SetUpdataAorTarget(_tower.SeekSurroundEnemy);
                        }
                    }

                    GotoState(StateType.AttackTarget);
                }
                break;
        }
    }

    public override void PauseAI()
    {
        // On pause, only a Tower5 that is attacking hides its bullet; other towers do nothing
        // here.
        if (_tower.GetTowerType == Type.BuildingType.Tower5 && _state == StateType.AttackTarget)
        {
            if (_runBehavior != null)
            {
                BehaviorRangeAttack bra = _runBehavior as BehaviorRangeAttack;
                if (bra.bullet != null)
                {
                    bra.bullet.SetVisiable(false, false);
                }
            }
        }
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        // Upgrading and dead towers neither run a behavior nor search.
        if (_tower.TowerIsUpgrading())
        {
            return;
        }

        if (_isPause || _tower.IsDeadTower())
        {
            return;
        }

        if (_runBehavior != null)
        {
            _runBehavior.Run(dt);
            // The checks run in order. A finished attack is dropped without ExecuteEnd. A live,
            // active target out of range ends the attack, and so does a missing, dead or
            // out-of-range target. The next Update then searches again.
            if (_state == StateType.AttackTarget && !_runBehavior.IsRun())
            {
                _runBehavior = null;
            }
            else if (this._unitTarget != null && !this._unitTarget.IsDead() && this._unitTarget.GetIsActive() && !this._tower.TowerWithinRange(this._unitTarget.Position))
            {
                this._runBehavior.ExecuteEnd();
                this._runBehavior = null;
            }
            else if (this._unitTarget == null || _unitTarget.IsDead() || !this._tower.TowerWithinRange(this._unitTarget.Position))
            {
                if (_runBehavior!=null)
                {
                    this._runBehavior.ExecuteEnd();
                }                
                this._runBehavior = null;
            }

            // Each frame, the Tower5 bullet is reset to run from the tower's trigger point to the
            // target's current position.
            if (_runBehavior!=null&& _tower.GetTowerType == Type.BuildingType.Tower5)
            {
                if (_state == StateType.AttackTarget)
                {
                    BehaviorRangeAttack bra = _runBehavior as BehaviorRangeAttack;
                    if (bra.bullet != null)
                    {
                        bra.bullet.SetStartEndPos(_tower.GetTrigerrPos(),this._unitTarget.Position);
                        bra.bullet.PlayWithRotation(Unit.UnitAnimationState.Attack,new Vector3(0,0,0));
                    }
                }
            }            
        }
        else
        {
            DoNextBehavior();
        }
    }

    private void GotoState(StateType st)
    {
        switch (st)
        {
            case StateType.seekEnemy:
                // When a Tower5 leaves AttackTarget, its bullet is hidden before the behavior is
                // dropped.
                if (_tower.GetTowerType == Type.BuildingType.Tower5 && _state == StateType.AttackTarget)
                {
                    if (_runBehavior != null)
                    {
                        BehaviorRangeAttack bra = _runBehavior as BehaviorRangeAttack;
                        if (bra.bullet != null)
                        {                          
                            bra.bullet.SetVisiable(false, false);
                        }
                    }
                }
                _runBehavior = null;
                break;
            case ControllerTower.StateType.AttackTarget:
                BehaviorRangeAttack behavior = GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack;

                _runBehavior = behavior;

                break;
        }

        // seekEnemy leaves no behavior, so ExecuteBegin runs only when entering AttackTarget.
        if (_runBehavior!=null)
        {
            _runBehavior.ExecuteBegin();
        }
        _state = st;
    }

    public override void DoNextBehavior()
    {
        // Both states lead to a new search, so a tower without a target retries every frame until
        // it finds one.
        switch (_state)
        {
            case StateType.AttackTarget:
                Command((int)CommandType.seekEnemy);
                break;
            case StateType.seekEnemy:
                Command((int)CommandType.seekEnemy);
                break;
        }
    }
}
