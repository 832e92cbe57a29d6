/*
 * Drives a soldier unit as a small state machine in which each state maps to one behavior added in
 * the constructor. Commands from outside set targets and jump to a state; GotoState picks that
 * state's behavior, calls ExecuteBegin on it and records the state. Outside replays, Update runs
 * the current behavior and queues the controller with the controller manager once the behavior
 * stops or none is set. The manager later calls DoNextBehavior, which chooses the next state. Move
 * ends in Idle, Idle walks to a random walkable point in the housing camp, the attack states
 * select a building target again, and Teleport continues into an attack.
 */
using System;
using UnityEngine;

/// <summary>
/// 士兵控制器
/// </summary>
class ControllerSoldier : ControllerBase
{
    /// <summary>
    /// Values start at 1. Patrol shares AutoAttackTarget's value, so both run the same case in
    /// Command.
    /// </summary>
    public enum CommandType
    {
        MoveTo = 1,
        Move2Camp,
        AutoAttackTarget,
        PatrolCamp,
        AttackTarget,
        TeleportTo,
        Patrol = AutoAttackTarget,
    }

    public void Command(CommandType type) { Command((int)type); }

    private enum StateType
    {
        Empty=0,
        Idle,
        Move,
        Attack,
        RangeAttack,
        Teleport
    }

    private readonly Soldier _soldier;

    private Vector3 _targetPos;

    private BuildingBase _buildingTarget;

    /// <summary>
    /// Seconds of damage immunity left, counted down in Update. DoNotTakeDamage is cleared once
    /// this reaches zero or below.
    /// </summary>
    private float DoNotTakeDamageTime;
    public bool DoNotTakeDamage;

    /// <summary>
    /// _state is the state whose behavior is running. _nextState is a pending state that
    /// DoNextBehavior handles before its normal transitions, and only Attack acts on it.
    /// </summary>
    private StateType _state = StateType.Empty;
    private StateType _nextState = StateType.Empty;

    public ControllerSoldier(UnitObj unitObj)
        : base(unitObj)
    {
        this._soldier = unitObj.unit as Soldier;
        AddBehavior(new BehaviorIdle(lr));
        AddBehavior(new BehaviorMove(lr));
        AddBehavior(new BehaviorJump(lr));
        AddBehavior(new BehaviorAttack(lr));
        AddBehavior(new BehaviorRangeAttack(lr));
        AddBehavior( new BehaviorTeleport(lr));

    ((BehaviorMove) GetBehavior(typeof (BehaviorMove))).setMoveSpeed(((Soldier) lr.unit).soldierSpeed);
    ((BehaviorMove) GetBehavior(typeof(BehaviorMove))).bCanJump = lr.unit.Role == Level.Instance.DefendRole;
    }

    public void SetMoveTarget(Vector3 pos)
    {
        _targetPos = pos;
    }

    public void SetAttackBuildingTarget(BuildingBase building)
    {
        _buildingTarget = building;
    }

    public bool IsAttackingTarget(BuildingBase building)
    {
        // True only while a behavior is still running, the soldier is in a melee or ranged attack
        // state, and its stored target is this same building and is not destroyed.
        if (_runBehavior!=null&&_runBehavior.IsRun())
        {
            return (_state == StateType.Attack ||_state ==StateType.RangeAttack) && _buildingTarget != null && !_buildingTarget.IsDestroyed() && _buildingTarget == building;
        }
        return false;
    }

    public BuildingBase GetCurAttackingTarget()
    {
        if (_state == StateType.Attack || _state == StateType.RangeAttack)
        {
            return _buildingTarget;
        }
        return null;
    }

    public override void Command(int type)
    {
        CommandType command = (CommandType)type;
        switch (command)
        {
            case CommandType.MoveTo:
                // MoveTo goes to the point set earlier by SetMoveTarget.
                BehaviorMove moveBehavior = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;

                if (moveBehavior != null)
                {
                    moveBehavior.SetTarget(_targetPos, false);
                    GotoState(StateType.Move);
                }
                break;
            case CommandType.Move2Camp:
                // Move2Camp replaces the stored target with a random walkable point in the
                // soldier's housing camp.
                _targetPos = SelPatrolPointInCamp();
                BehaviorMove mBehavior = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;

                if (mBehavior != null)
                {
                    mBehavior.SetTarget(_targetPos, false);
                    GotoState(StateType.Move);
                }
                break;
            case CommandType.AutoAttackTarget:
                // Attack is marked pending and a target is selected at once.
                // ProcessSelBuildingTarget marks it pending again itself.
                _nextState = StateType.Attack;
                ProcessSelBuildingTarget();
                break;
            case CommandType.AttackTarget:

                // A BulletName of 0 uses melee BehaviorAttack, and any other value uses
                // BehaviorRangeAttack. The building comes from SetAttackBuildingTarget, and the
                // last flag is false here, while the auto-selected path passes true.
                if (_soldier.BulletName==0)
                {
                    var behavior = GetBehavior(typeof (BehaviorAttack)) as BehaviorAttack;
                    if (behavior != null)
                    {
                        behavior.SetBuildingTarget(_buildingTarget, _soldier.Range,_soldier.attackPerSecond, _soldier.damagePerAttack, false);
                        GotoState(StateType.Attack);
                    }
                }
                else
                {
                    var behavior = GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack;
                    if (behavior != null)
                    {
                        behavior.SetBuildingTarget(_buildingTarget, _soldier.Range, _soldier.attackPerSecond, _soldier.damagePerAttack, false);
                        GotoState(StateType.RangeAttack);
                    }
                }
                break;
            case CommandType.PatrolCamp:
                // The soldier is placed at one random camp point and then walks to a second random
                // one.
                Vector3 pos = SelPatrolPointInCamp();
                lr.transform.position = pos;
                _targetPos = SelPatrolPointInCamp();
                BehaviorMove mBehavior1 = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;

                if (mBehavior1 != null)
                {
                    mBehavior1.SetTarget(_targetPos, false);
                    GotoState(StateType.Move);
                }
                break;
            case CommandType.TeleportTo:                
                GotoState(StateType.Teleport);
                // Clearing the pending state after entering Teleport lets the next DoNextBehavior
                // reach its Teleport branch instead of the pending-attack path.
                _nextState = StateType.Empty;
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    private void ProcessSelBuildingTarget()
    {
        // Attack stays pending whatever the outcome, so the next DoNextBehavior tries to select a
        // target before any other transition, even after falling back to Idle.
        _nextState = StateType.Attack;
        bool isTarget = _soldier.SelBuildingTarget(out _buildingTarget);
        
        // Falls back to Idle when selection fails, or when no building is returned and the
        // soldier's target poly is missing or destroyed. A null building with a live poly still
        // goes on to an attack behavior.
        if (!isTarget || (_buildingTarget == null && (_soldier.targetPoly == null || _soldier.targetPoly.IsDestroyed())))
        {
            GotoState(StateType.Idle);
            return;
        }
        if (_soldier.BulletName == 0)
        {
            var behavior = GetBehavior(typeof(BehaviorAttack)) as BehaviorAttack;
            if (behavior != null)
            {
                behavior.SetBuildingTarget(_buildingTarget, _soldier.Range, _soldier.attackPerSecond, _soldier.damagePerAttack, true);
                GotoState(StateType.Attack);
            }
            else
            {
                GotoState(StateType.Idle);
            }
        }
        else
        {
            var behavior = GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack;
            if (behavior != null)
            {
                behavior.SetBuildingTarget(_buildingTarget, _soldier.Range, _soldier.attackPerSecond, _soldier.damagePerAttack, true);
                GotoState(StateType.RangeAttack);
            }
            else
            {
                GotoState(StateType.Idle);
            }
        }
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        // Once the immunity time is used up, the flag is cleared and the flash is switched off,
        // and this repeats every frame while the timer stays at or below zero.
        if(DoNotTakeDamageTime > 0f)
        {
            DoNotTakeDamageTime -= dt;
        }
        else
        {
            DoNotTakeDamage = false;
            _soldier.SetFlash(false, 1.5f);
        }

        // Knockback takes priority: while it lasts, no behavior runs and no new one is requested.
        if (_isBeatBack)
        {
            BeatBacking(dt);
            return;
        }
        if (_isPause)
        {
            return;
        }

        if (_runBehavior != null)
        {
            if (_runBehavior.IsRun())
            {
                _runBehavior.Run(dt);
            }
            // In a replay, Update never queues the controller, so DoNextBehavior is not requested
            // from here.
            if (!Level.Instance.IsReplay() && !_runBehavior.IsRun())
            {
                // This is requested every frame while the behavior is stopped, and the manager
                // ignores duplicates.
                Level.Instance.controllerManager.RequestDoNextBehavior(this);
            }
        }
        else if(!Level.Instance.IsReplay())
        {
            Level.Instance.controllerManager.RequestDoNextBehavior(this);
        }
    }

    protected Vector3 SelPatrolPointInCamp()
    {
        Vector3 clampPoint = _soldier.HousingCamp.GetCanWalkPositonRandom();
        return clampPoint;
    }

    public override void DoNextBehavior()
    {
        // Dead soldiers and those marked IsInCommand keep their current state.
        if (_soldier.IsDead() || _soldier.IsInCommand)
        {
            return;
        }

        // A pending Attack is consumed first and replaces the usual transition for this call.
        if (_nextState != StateType.Empty)
        {
            StateType nextState = _nextState;
            _nextState = StateType.Empty;
            if (nextState == StateType.Attack)
            {
                ProcessSelBuildingTarget();
                return;
            }
        }

        if (_state == StateType.Move)
        {
            GotoState(StateType.Idle);
        }
        else if (_state == StateType.Idle)
        {
            // Without a housing camp, the soldier enters Idle again, which restarts the idle
            // timer.
            if (_soldier.HousingCamp == null)
            {
                GotoState(StateType.Idle);
            }
            else
            {
                Vector3 pos = SelPatrolPointInCamp();
                BehaviorMove mBehavior = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;

                if (mBehavior != null)
                {
                    mBehavior.SetTarget(pos, false);
                    GotoState(StateType.Move);
                }
            }
        }
        else if (_state == StateType.Attack || _state == StateType.RangeAttack)
        {
            ProcessSelBuildingTarget();
        }
        else if (_state == StateType.Teleport)
        {
            // After a teleport, the soldier attacks the building it already holds, melee or ranged
            // by BulletName, or selects a new target when it holds none.
            if (_buildingTarget != null && _soldier.BulletName == 0)
            {
                var behavior = GetBehavior(typeof(BehaviorAttack)) as BehaviorAttack;
                behavior.SetBuildingTarget(_buildingTarget, _soldier.Range, _soldier.attackPerSecond, _soldier.damagePerAttack, true);
                GotoState(StateType.Attack);
            }
            else if (_buildingTarget != null)
            {
                var behavior = GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack;
                behavior.SetBuildingTarget(_buildingTarget, _soldier.Range, _soldier.attackPerSecond, _soldier.damagePerAttack, true);
                GotoState(StateType.RangeAttack);
            }
            else
            {
                ProcessSelBuildingTarget();
            }
        }
    }

    private void GotoState(StateType st)
    {
        switch (st)
        {
            case StateType.Idle:
                BehaviorIdle behaviorIdle = GetBehavior(typeof(BehaviorIdle)) as BehaviorIdle;
                if (behaviorIdle != null)
                {
                    // Idle lasts a random 3 to 10 seconds drawn from Replays.Random.
                    behaviorIdle.SetTimer(Replays.Random.Range(3f, 10f));
                }
                _runBehavior = behaviorIdle;
                break;
            case StateType.Move:
                BehaviorMove behaviorMove = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;

                _runBehavior = behaviorMove;
                break;
            case StateType.Attack:
                BehaviorAttack behaviorAttack = GetBehavior(typeof(BehaviorAttack)) as BehaviorAttack;

                _runBehavior = behaviorAttack;
                break;
            case StateType.RangeAttack:
                BehaviorRangeAttack behaviorRangeAttack = GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack;

                _runBehavior = behaviorRangeAttack;
                break;
            case StateType.Teleport:
                BehaviorTeleport behaviorTeleport = GetBehavior(typeof(BehaviorTeleport)) as BehaviorTeleport;

                _runBehavior = behaviorTeleport;
                break;
            default:
                throw new ArgumentOutOfRangeException("st");
        }

        // ExecuteBegin starts the chosen behavior again. The state is recorded even if the
        // behavior lookup returned null.
        if (_runBehavior!=null)
        {
            _runBehavior.ExecuteBegin();
        }
        _state = st;
    }

    public void RefeshNotTakeDamageTime(float t)
    {
        // Starts t seconds of immunity and switches the flash on; Update switches it off when the
        // time runs out.
        DoNotTakeDamageTime = t;
        DoNotTakeDamage = true;
        _soldier.SetFlash(true, 1.5f);
    }

    private void BeatBacking(float dt)
    {
        // The soldier moves along _beatDir at _BeatBackVelocity per second. Once the squared
        // distance from _NowSelfPos reaches _BeatBackRemove, it snaps to _beatTargetPos and the
        // knockback ends.
        Vector3 moveMent = _beatDir * _BeatBackVelocity * dt;
        Vector3 nowTargetPos = lr.Position + moveMent;
        if ((_NowSelfPos - nowTargetPos).sqrMagnitude >= _BeatBackRemove)
        {
            nowTargetPos = _beatTargetPos;
            _isBeatBack = false;
        }
        lr.Position = nowTargetPos;
    }
}
