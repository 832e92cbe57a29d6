/*
 * Runs a hero unit's AI as a small state machine over the behaviors registered in the constructor.
 * Callers fill CurrentCommandParm and then call Command, which maps a CommandType onto a state
 * through GotoState; GotoState chooses the behavior for that state, ends the previous behavior and
 * begins the new one. Update runs the current behavior each frame, and when it stops
 * DoNextBehavior picks the follow-up from the current state, usually the next building to attack
 * via processAttackNextTarget or a walk to a patrol point. Most commands issued while the
 * navigation mesh is being rebuilt are stored and replayed from Update once it is ready, and an
 * active knock-back takes over the whole frame.
 */
using System;
using System.Collections.Generic;
using Navigation;
using UnityEngine;
using Object = UnityEngine.Object;

// 控制器的方法
// 应该把所有AI的方法放在这里
internal class ControllerHero : ControllerBase
{
    /// <summary>
    /// The controlled unit, cast once to HeroBase; the constructor throws InvalidCastException if
    /// lr.unit is not a HeroBase.
    /// </summary>
    private readonly HeroBase _hero;

    /// <summary>
    /// Holds destPoint and destBuilding for the next Command call, so callers set it first; Update
    /// also copies a deferred command's parameters back into it before replaying that command.
    /// </summary>
    private CommandParam _currentCommandParam = new CommandParam();

    private CommandChain _commandChain = new CommandChain((int) CommandType.Idle, null);

    /// <summary>
    /// Registers one instance of each behavior type; GetBehavior(typeof(...)) later finds them by
    /// type, so every behavior that GotoState or Command looks up has to be added here.
    /// </summary>
    public ControllerHero(UnitObj unitObj) : base(unitObj)
    {
        _hero = (HeroBase) lr.unit;
        AddBehavior(new BehaviorIdle(lr));
        AddBehavior(new BehaviorMove(lr));
        AddBehavior(new BehaviorJump(lr));
        AddBehavior(new BehaviorAttack(lr));
        AddBehavior(new BehaviorPlayAnimationOnce(lr));
        AddBehavior(new BehaviorTeleport(lr));
        AddBehavior(new BehaviorRangeAttack(lr));
        AddBehavior(new BehaviorDeath(lr));
        // tmp
        ((BehaviorRangeAttack) GetBehavior(typeof (BehaviorRangeAttack))).SetRangeAttakUnitType(1);
        // In Attack mode, only heroes whose role is not the player's role may jump; in every other
        // mode all heroes may jump.
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
        {
            ((BehaviorMove) GetBehavior(typeof (BehaviorMove))).bCanJump = (lr.unit.Role != Level.Instance.PlayerRole);
        }
        else
        {
            ((BehaviorMove) GetBehavior(typeof (BehaviorMove))).bCanJump = true;
        }

        ((BehaviorMove) GetBehavior(typeof (BehaviorMove))).setMoveSpeed(_hero.Speed);
    }

    /// <summary>
    /// Static scratch list shared by all hero controllers. getIdleTime and MoveOrAttackTo refill
    /// it, and the Blizzard clean-up loops in Command and GotoState walk whatever buildings the
    /// most recent refill left in it.
    /// </summary>
    private static readonly List<BuildingBase> buildingList = new List<BuildingBase>();

    public void SetIsInHome(bool inHome)
    {
        isInHome = inHome;
    }

    /// <summary>
    /// Gives the seconds an idle hero waits before deciding again. A running event gives 0.75,
    /// Battle or View mode gives 5, and a missing defender or one with no buildings gives 2.5.
    /// Otherwise the wait grows with the horizontal distance to the nearest defender building.
    /// Example: a distance of 50 gives floor(sqrt(50)) = 7, so a priest waits 17.5, a hero with
    /// range above 2 waits 3.5, and any other hero waits 7.
    /// </summary>
    private float getIdleTime()
    {
        if (EventManage.Instance.GetEventRun) return 0.75f;
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Battle ||
            Level.Instance.gameScene.GameMode == SceneBase.GameModeType.View)
        {
            return 5.0f;
        }
        if (Level.Instance.DefendRole == null)
        {
            return 2.5f;
        }
        // Refills the shared static list with the defender's buildings.
        Level.Instance.DefendRole.GetAllBuilding(buildingList);
        if (buildingList.Count == 0) return 2.5f;
        BuildingBase selBuild = null;
        float minDistance = float.MaxValue;
        // Picks the nearest building by squared distance; on a tie the first one found is kept,
        // because an equal distance is skipped.
        foreach (BuildingBase building in buildingList)
        {
            float d = Vector3.SqrMagnitude(_hero.screenPos - building.Position);
            if (minDistance <= d) continue;
            minDistance = d;
            selBuild = building;
        }
        // Y is zeroed so that only ground-plane distance counts from here on.
        var dir = selBuild.Position - _hero.screenPos;
        dir.y = 0;
        var distance = dir.magnitude;
        // Ranged heroes only need to get within range, so their range is subtracted; the result
        // can go negative.
        if (_hero.RangeAttack()) distance -= _hero.AttackRange;
        var restTime = 0.0f;
        // Any distance under 14, negative ones included, becomes 1, so the square root below is
        // taken of at least 1 and the result before the multiplier is at least 1.
        if (distance < 14)
        {
            distance = 1;
        }
        if (_hero is HeroPriest)
        {
            restTime = Mathf.FloorToInt(Mathf.Sqrt(distance)) * 2.5f;
        }
        else if (_hero.AttackRange > 2.0f)
        {
            restTime = Mathf.FloorToInt(Mathf.Sqrt(distance)) * 0.5f;
        }
        else
        {
            restTime = Mathf.FloorToInt(Mathf.Sqrt(distance));
        }
        DebugLog.Log("hero idle time is " + restTime + " , dis  " + dir.magnitude + " range " + _hero.AttackRange);
        return restTime;
    }

    /// <summary>
    /// The property and getCurrentCommandParam expose the same field.
    /// </summary>
    public CommandParam CurrentCommandParm
    {
        get { return _currentCommandParam; }
        set { _currentCommandParam = value; }
    }

    public CommandParam getCurrentCommandParam()
    {
        return _currentCommandParam;
    }

    /// <summary>
    /// Starts a behavior that runs next to the main _runBehavior. Update runs it each frame and
    /// calls ExecuteEnd once it stops. Any earlier SubBehavior is replaced without being ended
    /// here.
    /// </summary>
    public BehaviorBase startSubBehavior(Type t)
    {
        var b = GetBehavior(t);
        b.ExecuteBegin();
        SubBehavior = b;
        return b;
    }

    /// <summary>
    /// Only looks the behavior up; unlike startSubBehavior, it does not begin it.
    /// </summary>
    public BehaviorBase getSubBehavior(Type t)
    {
        var b = GetBehavior(t);
        return b;
    }

    public void AddBehavior(BehaviorBase behavior)
    {
        base.AddBehavior(behavior);
    }

    /// <summary>
    /// Values are cast to int and back, and Command(int) switches on them. Aliases share their
    /// target's value, so they reach the same case; Count equals none and falls into the default
    /// branch, which throws.
    /// </summary>
    public enum CommandType
    {
        none = -1,
        MoveTo = 20,
        Idle = 21,
        PlaySkillAnim = 22,
        PlaySkillAnim2 = 23,
        ExecuteSkill_0 = 24,
        ExecuteSkill_1 = 25,
        MoveOrAttackTo=26,
        ForceAttackTo=27,
        MoveToExecSkill=28,
        AttackTarget=29,
        AutoAttackTarget=3,
        Teleport=6,
        Move2Camp=7,
        Move2ShrineThenVisable=8,
        Death=9,
        AttackTo=10,
        // Other names the hero code gives the same commands.
        Idle_Heart = Idle, Idle_COLLECT = Idle, Count = none, Attack = AttackTo, attackBuilding = AttackTo,
        attackTroop = MoveToExecSkill, UseAutoMoveSkill = MoveToExecSkill, doNothing = Death,
        moveToShrineAction = Move2Camp, moveToShrineIdle = Move2ShrineThenVisable,
    }

    public void Command(CommandType type) { Command((int)type); }

    /// <summary>
    /// The first time the hero enters Idle, it turns to face the world origin.
    /// </summary>
    private bool FirstTimeIdle = true;
    protected BehaviorBase SubBehavior;
    private bool isInHome;

    /// <summary>
    /// True while wall-linked buildings are being updated, while there is no nav mesh, or while its
    /// separation polygons are incomplete. While it is true, Command defers most commands and
    /// DoNextBehavior clears the running behavior.
    /// </summary>
    private bool IsBuildingNvPoly()
    {
        if (Level.Instance.gameScene.bUpdateWallLinkedBuilding || Level.Instance.gameScene.GetNavMesh() == null ||
            (!Level.Instance.gameScene.GetNavMesh().IsSeparationPolyComplete()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only if the running behavior is a BehaviorAttack that is still running, the state is
    /// Attack or RangeAttack, and its target is this building and not destroyed.
    /// </summary>
    public bool IsAttackingTarget(BuildingBase building)
    {
        if (_runBehavior != null && _runBehavior.IsRun() && (_runBehavior is BehaviorAttack))
        {
            var target = (_runBehavior as BehaviorAttack).GetBuildingTarget();
            if (target != null && !target.IsDestroyed() &&
                (_state == StateType.Attack || _state == StateType.RangeAttack) && target == building)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike IsAttackingTarget, this does not check whether the behavior is running or whether the
    /// target still stands.
    /// </summary>
    public BuildingBase GetCurAttackingTarget()
    {
        if (_runBehavior != null && _runBehavior is BehaviorAttack)
        {
            return (_runBehavior as BehaviorAttack).GetBuildingTarget();
        }

        return null;
    }

    /// <summary>
    /// Steps in order: ignore the command if the hero is dead; defer it if the nav mesh is being
    /// rebuilt; clear the previous commanded target's highlight; hide the aiming visuals for move
    /// and attack commands; notify the hero; then switch into the matching state.
    /// </summary>
    public override void Command(int type)
    {
        if (_state == StateType.Death) return; // 死了就不响应了
        var cmdType = (CommandType) type;
        // Death and commands given while the hero IsInCommand skip the deferral. Only one command
        // is kept pending, so a later one overwrites an earlier one.
        if (IsBuildingNvPoly() && cmdType != CommandType.Death && !_hero.IsInCommand)
        {
            nextCommandForBuildingNvPoly = cmdType;
            nextCommandParamForBUildingNvPoly = _currentCommandParam.copyTo(nextCommandParamForBUildingNvPoly);
            return;
        }

        // Removes the Chosen highlight from the last commanded target before every command; the
        // attack cases below put it back on their new target.
        if (commandAttackToBuild != null && !commandAttackToBuild.IsDestroyedOrLevel0())
        {
            commandAttackToBuild.PlayShaderEffectEnd(BuildingBase.ShaderEffect.Chosen);
        }
        // Move and attack commands hide the range indicator and aim object. If they interrupt a
        // move toward a skill, they also hide the blizzard range and its shader effect.
        if (cmdType == CommandType.MoveOrAttackTo || cmdType == CommandType.AttackTo || cmdType == CommandType.MoveTo)
        {
            _hero.getRangeMagic().Hide();
            _hero.DisableAimObj();
            if (_state == StateType.MoveToUseSkill)//移动过程中不播放开始之类的画面
            {
                int subIDType = Level.Instance.unitManager.skillUpdateManager.GetSelectSubType();
                if (subIDType>=0)
                {
                    SkillInfo info=new SkillInfo();
                    int skillIndex = -1;
                    for (int i = 0; i < 1; i++)
                    {
                        if (_hero.SkillIndexToType(i) == subIDType)
                        {
                            skillIndex = i;
                            break;
                        }
                    }
                    if (skillIndex>0)
                    {
                        info.fill((int) _hero.HeroName, skillIndex, _hero.HeroLevel);
                        // Only skills whose input is a building or a defense building re-mark the
                        // selectable buildings.
                        if (info.inputType == SkillInfo.WantedInputType.destBuilding ||
                            info.inputType == SkillInfo.WantedInputType.DestDefenseBuilding)
                        {
                            Level.Instance.PlayerRole.Troops.dropedHero.markCanBeSelectedBuildings((int) info.inputType);
                        }
                    }
                    
                }
                // Ends the Blizzard shader effect on the buildings in the shared list, skipping
                // destroyed or level-0 ones.
                _hero.getRangeBlizzard().Hide();
                foreach (BuildingBase building in buildingList)
                {
                    if (building.IsDestroyedOrLevel0())
                    {
                        continue;
                    }
                    building.PlayShaderEffectEnd(BuildingBase.ShaderEffect.Blizzard);
                }
            }
        }
        // Called before the state changes, so the hero sees the command while the old state still
        // holds.
        _hero.OnNewCommand(cmdType);

        switch (cmdType)
        {
            case CommandType.Idle:
                GotoState(StateType.Idle);
                break;

            // The target and speed are set before GotoState, so ExecuteBegin starts with them.
            // _nextState is then cleared, so arriving leads to Idle and not to a pending attack.
            case CommandType.MoveTo:
                BehaviorMove behaviorMove = GetBehavior(typeof (BehaviorMove)) as BehaviorMove;
                if (behaviorMove != null)
                {
                    behaviorMove.SetTarget(_currentCommandParam.destPoint);
                    behaviorMove.setMoveSpeed(((HeroBase) lr.unit).Speed);
                    GotoState(StateType.Move);
                }

                _nextState = StateType.Empty;
                break;
            // A ninja has any knock-back cancelled so it can move straight away. In the
            // MoveToUseSkill state, Update ends the walk as soon as the hero is in range of
            // nextToExecuteSkillId.
            case CommandType.MoveToExecSkill:
                if (_hero is HeroNinjia)//忍者不能后坐移动
                {
                    _isBeatBack = false;
                }
                BehaviorMove behaviorMove2 = GetBehavior(typeof (BehaviorMove)) as BehaviorMove;
                if (behaviorMove2 != null)
                {
                    behaviorMove2.SetTarget(_currentCommandParam.destPoint,true);
                    behaviorMove2.setMoveSpeed(((HeroBase) lr.unit).Speed);
                    GotoState(StateType.MoveToUseSkill);
                }
                break;
            // BulletName 0 selects the melee BehaviorAttack; any other value selects
            // BehaviorRangeAttack with the same target parameters.
            case CommandType.AttackTarget:
                if (_hero.BulletName == 0)
                {
                    var behaviorAttack =
                        GetBehavior(typeof (BehaviorAttack)) as BehaviorAttack;
                    if (behaviorAttack != null)
                    {
                        behaviorAttack.SetBuildingTarget(_currentCommandParam.destBuilding,
                            _hero.AttackRange, _hero.AttackPerSecond, _hero.GetBufferedDamagePerAtack());
                        GotoState(StateType.Attack);
                    }
                }
                else
                {
                    var behaviorAttack =
                        GetBehavior(typeof (BehaviorRangeAttack)) as BehaviorRangeAttack;
                    if (behaviorAttack != null)
                    {
                        behaviorAttack.SetBuildingTarget(_currentCommandParam.destBuilding,
                            _hero.AttackRange, _hero.AttackPerSecond, _hero.GetBufferedDamagePerAtack());
                        GotoState(StateType.RangeAttack);
                    }
                }
                break;
            // destBuilding is dereferenced here, so it must not be null. The building is
            // highlighted, set as the target through processAttackNextTarget, and then the attack
            // is forced to start on the behavior chosen by BulletName.
            case CommandType.ForceAttackTo:
                commandAttackToBuild = _currentCommandParam.destBuilding;
                commandAttackToBuild.PlayShaderEffect(BuildingBase.ShaderEffect.Chosen);
                processAttackNextTarget(_currentCommandParam.destBuilding);
                if (_hero.BulletName == 0)
                {
                    (GetBehavior(typeof (BehaviorAttack)) as BehaviorAttack).ForceStartAttack();
                }
                else
                {
                    (GetBehavior(typeof (BehaviorRangeAttack)) as BehaviorRangeAttack).ForceStartAttack();
                }
                break;
            // If the hero is already attacking the requested building, the highlight is only
            // reapplied and the command returns early, so the attack in progress is not restarted.
            case CommandType.AttackTo:
                if (_state == StateType.Attack || _state == StateType.RangeAttack)
                {
                    if (_hero.BulletName == 0)
                    {
                        var dd = GetBehavior(typeof (BehaviorAttack)) as BehaviorAttack;
                        if (_currentCommandParam.destBuilding != null &&
                            dd.GetBuildingTarget() == _currentCommandParam.destBuilding)
                        {
                            _currentCommandParam.destBuilding.PlayShaderEffect(
                                BuildingBase.ShaderEffect.Chosen);
                            commandAttackToBuild = _currentCommandParam.destBuilding;
                            return;
                        }
                    }
                    else
                    {
                        var dd = GetBehavior(typeof (BehaviorRangeAttack)) as BehaviorRangeAttack;
                        if (_currentCommandParam.destBuilding != null &&
                            dd.GetBuildingTarget() == _currentCommandParam.destBuilding)
                        {
                            _currentCommandParam.destBuilding.PlayShaderEffect(
                                BuildingBase.ShaderEffect.Chosen);
                            commandAttackToBuild = _currentCommandParam.destBuilding;
                            return;
                        }
                    }
                }
                // With a null destBuilding, processAttackNextTarget picks a target automatically.
                processAttackNextTarget(_currentCommandParam.destBuilding);
                if (_currentCommandParam.destBuilding != null &&
                    !_currentCommandParam.destBuilding.IsDestroyedOrLevel0())
                {
                    commandAttackToBuild = _currentCommandParam.destBuilding;
                    commandAttackToBuild.PlayShaderEffect(BuildingBase.ShaderEffect.Chosen);
                    // Clears the previous target's aim marker so only the commanded target stays
                    // marked.
                    if (_hero.lastTargetBuilding != null)
                    {
                        if (_hero.lastTargetBuilding.aimObj != null)
                        {
                            _hero.lastTargetBuilding.aimObj.SetActiveRecursively(false);
                        }
                        _hero.lastTargetBuilding = null;
                    }
                    
                }
                break;
            // Hit-tests destPoint against the block polygons of the defender's buildings, skipping
            // walls, doors and destroyed buildings. The first building hit becomes the attack
            // target; if none is hit, the command is reissued as MoveTo with the same destPoint.
            case CommandType.MoveOrAttackTo:
                Level.Instance.DefendRole.GetAllBuilding(buildingList);
                bool findBuilding = false;
                foreach (BuildingBase building in buildingList)
                {
                    if (building.IsDestroyedOrLevel0()|| building.BuildingType==(int)BuildingBase.TYPE.WALL
                        ||building.BuildingType==(int)BuildingBase.TYPE.Door)
                    {
                        continue;
                    }
                    if (building.GetBlockPoly().IsInPoly(_currentCommandParam.destPoint))
                    {
                        findBuilding = true;
                        if (_state == StateType.Attack || _state == StateType.RangeAttack)
                        {
                            if (_hero.BulletName == 0)
                            {
                                var dd =
                                    GetBehavior(typeof (BehaviorAttack)) as BehaviorAttack;
                                if (dd.GetBuildingTarget() == building && building!=null)
                                {
                                    building.PlayShaderEffect(BuildingBase.ShaderEffect.Chosen);
                                    return;
                                }
                            }
                            else
                            {
                                var dd =
                                    GetBehavior(typeof (BehaviorRangeAttack)) as BehaviorRangeAttack;
                                if (dd.GetBuildingTarget() == building && building!=null)
                                {
                                    building.PlayShaderEffect(BuildingBase.ShaderEffect.Chosen);
                                    return;
                                }
                            }
                        }
                        processAttackNextTarget(building);
                        commandAttackToBuild = building;
                        building.PlayShaderEffect(BuildingBase.ShaderEffect.Chosen);
                        // This break only leaves the foreach loop; findBuilding is what ends the
                        // switch case below.
                        break;
                    }
                }
                if (findBuilding)
                {
                    break;
                }
                // The recursive call runs the whole Command path again, including the deferral
                // check and OnNewCommand.
                Command((int)CommandType.MoveTo);
                break;

            case CommandType.PlaySkillAnim:
            case CommandType.PlaySkillAnim2:
                GotoState(cmdType == CommandType.PlaySkillAnim ? StateType.PlaySkillAnimation : StateType.PlaySkillAnimation2);
                break;
            // Executes the skill immediately without changing state.
            case CommandType.ExecuteSkill_0:
                _hero.ExecuteSkill(0);
                break;
            case CommandType.ExecuteSkill_1:
                _hero.ExecuteSkill(1);
                break;

            // _nextState is cleared so that, when the teleport ends, DoNextBehavior goes through
            // its Teleport branch.
            case CommandType.Teleport:
                GotoState(StateType.Teleport);
                _nextState = StateType.Empty;
                break;
            case CommandType.AutoAttackTarget:
                processAttackNextTarget();
                break;
            // Walks to a point chosen by SelPatrolPoint at the hero's own speed.
            case CommandType.Move2Camp:
                Vector3 patrolPos = SelPatrolPoint();
                BehaviorMove action = GetBehavior(typeof (BehaviorMove)) as BehaviorMove;
                if (action != null)
                {
                    action.setMoveSpeed(_hero.Speed);
                    action.SetTarget(patrolPos);
                    GotoState(StateType.Move);
                }
                break;
            case CommandType.Move2ShrineThenVisable:
                GotoState(StateType.VisableInShrine);
                break;
            case CommandType.Death:
                GotoState(StateType.Death);
                break;
            // Unknown values, including none, are logged and then throw.
            default:
                DebugLog.Log(type);
                throw new ArgumentOutOfRangeException(cmdType.ToString());
        }
    }

    /// <summary>
    /// Picks a random checkpoint owned by the hero's role and a random walkable spot on it;
    /// Random.Range with int bounds excludes the upper bound, so the index is valid. With no
    /// checkpoint, it falls back to the door of the role's shrine.
    /// </summary>
    private Vector3 SelPatrolPoint()
    {
        var buildingsResult = new List<BuildingBase>();
        _hero.Role.GetAllBuildingByType((int)BuildingBase.TYPE.Checkpoint, buildingsResult, true);
        BuildingBase patrolBuilding = null;
        Vector3 patrolPos = Vector3.zero;
        if (buildingsResult.Count > 0)
        {
            patrolBuilding = buildingsResult[UnityEngine.Random.Range(0, buildingsResult.Count)];
            patrolPos = patrolBuilding.GetCanWalkPositonRandom();
        }
        if (patrolBuilding == null)
        {
            patrolBuilding = _hero.Role.GetBuildingByType((int)BuildingBase.TYPE.Shrine);
            patrolPos = patrolBuilding.DoorPosition;
        }
        return patrolPos;
    }

    /// <summary>
    /// Runs after a knock-back ends. If the hero is attacking and the target is now farther away
    /// than 1.2 times the attack range plus half the target's block size, the attack behavior is
    /// restarted on the same target. Example: a range of 2 and a block size of 3 give a limit of
    /// 2.4 + 1.5 = 3.9.
    /// </summary>
    private void OnEndofStopAi()
    {
        if (_runBehavior != null)
        {
            if (_state == StateType.Attack || _state == StateType.RangeAttack)
            {
                if ((_runBehavior is BehaviorAttack) || (_runBehavior is BehaviorRangeAttack))
                {
                    var ctarget = (_runBehavior as BehaviorAttack).GetBuildingTarget();
                    if (ctarget != null &&
                        !(NavGeometry.NearEnoughWith2D(ctarget.Position, _hero.Position,
                            _hero.AttackRange*1.2f + ctarget.BlockSize*0.5f)))
                    {
                        _runBehavior.ExecuteEnd();
                        (_runBehavior as BehaviorAttack).SetBuildingTarget(ctarget, true);
                        _runBehavior.ExecuteBegin();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Order per frame: base update; a knock-back takes the frame and returns; a deferred command
    /// is replayed once the nav mesh is ready; a pause stops here; the main behavior runs; then the
    /// sub-behavior runs.
    /// </summary>
    public override void Update(float dt)
    {
        base.Update(dt);

        if (_isBeatBack)
        {
            bool bActivateSkill = false;
            // A ninja moving toward a skill cancels the knock-back, but this frame still returns
            // without running behaviors.
            if (_hero is HeroNinjia && _state == StateType.MoveToUseSkill)//忍者技能释放点击
            {
                bActivateSkill = true;
                _isBeatBack = false;
            }
            if (!bActivateSkill)
            {
                BeatBacking(dt);
            }
            return;
        }
        // Restores the saved parameters before replaying the command, removes this controller from
        // the manager's do-next list, and clears the pending slot.
        if (nextCommandForBuildingNvPoly != CommandType.none)
        {
            if (!IsBuildingNvPoly())
            {
                nextCommandParamForBUildingNvPoly.copyTo(_currentCommandParam);
                Command((int) nextCommandForBuildingNvPoly);
                Level.Instance.controllerManager.RemoveDoNextBehavior(this);
                nextCommandForBuildingNvPoly = CommandType.none;
            }
        }
        // The pause check comes after the deferred replay, so a paused hero can still have its
        // pending command issued.
        if (_isPause)
        {
            return; // 暂时的
        }
        if (_runBehavior != null)
        {
            _runBehavior.Run(dt);

            // When the behavior stops, the next one is chosen only if the hero is not under direct
            // command.
            if (!_runBehavior.IsRun())
            {
                if (!_hero.IsInCommand)
                {
                    DoNextBehavior();
                }
            }
            else
            {
                // A walk toward a skill is cut short as soon as the skill is in range, without
                // waiting to reach the clicked point.
                if (_state == StateType.MoveToUseSkill)
                {
                    if (_hero.IsInSkillRange(nextToExecuteSkillId))
                    {
                        _runBehavior.ExecuteEnd();
                        DoNextBehavior();
                    }
                }
            }
        }
        else
        {
            // With no behavior, for example after one was cleared during a nav rebuild, the next
            // one is chosen again every frame.
            if (!_hero.IsInCommand)
            {
                DoNextBehavior();
            }
        }
        // The sub-behavior runs on its own and has ExecuteEnd called once, on the frame it stops.
        if (SubBehavior != null && SubBehavior.IsRun())
        {
            SubBehavior.Run(dt);
            if (!SubBehavior.IsRun())
            {
                SubBehavior.ExecuteEnd();
            }
        }
    }

    /// <summary>
    /// Chooses what follows when the current behavior ends, based on _state. A pending _nextState
    /// is handled first; after that come the per-state follow-ups.
    /// </summary>
    public override void DoNextBehavior()
    {
        if (_state == StateType.Death) return; // 这么短暂的状态,就别管他了
        if (_state != StateType.MoveToUseSkill)
        {
            // During a nav rebuild the running behavior is dropped; Update then retries every
            // frame until the mesh is ready.
            if (IsBuildingNvPoly())
            {
                _runBehavior = null;
                return;
            }
            else if (Level.Instance.IsReplay())
            {
                //如果是扫尾战斗，主角没有移动就不要停下来发呆了
                GotoState(StateType.Idle);
                return;
            }
        }
        // A pending next state is always consumed. Only when it is Attack, and the hero has just
        // finished moving or had no state, does it start targeting; in that case the method
        // returns early.
        if (_state != StateType.MoveToUseSkill)
        {
            if (_nextState != StateType.Empty)
            {
                if (_state == StateType.Move || _state == StateType.Empty)
                {
                    StateType nextState = _nextState;
                    _nextState = StateType.Empty;
                    if (nextState == StateType.Attack)
                    {
                        processAttackNextTarget();
                    }
                    return;
                }
                else
                {
                    _nextState = StateType.Empty;
                }
            }
        }
        else
        {
            _nextState = StateType.Empty;
        }
        if (_state == StateType.Death)
        {
        }
        else if (_state == StateType.Move)
        {
            // A finished move leads to Idle.
            GotoState(StateType.Idle);
        }
        else if (_state == StateType.MoveToUseSkill)
        {
            // The skill fires if the hero is in range with the 2.88 margin passed here. Otherwise
            // the hero idles, and the skill selection is cleared the next time it leaves Idle.
            if (_hero.IsCurrentPosInSkillRange(nextToExecuteSkillId,2.88f))
            {
                _hero.ExecuteSkill(nextToExecuteSkillId);
            }
            else
            {
                _willRemoveSkillSelectEffectInNextAttack = true;//hero下一次进入攻击状态时。去除技能选中范围
                (GetBehavior(typeof (BehaviorIdle)) as BehaviorIdle).SetTimer(getIdleTime());
                GotoState(StateType.Idle);
            }
        }
        else if (_state == StateType.Idle)
        {
            // In a replay the hero keeps idling and never looks for targets.
            if (Level.Instance.IsReplay())
            {
                (GetBehavior(typeof (BehaviorIdle)) as BehaviorIdle).SetTimer(getIdleTime());
                GotoState(StateType.Idle);
                return;
            }
            BuildingBase buildingDest;
            bool bFound = _hero.SelBuildingTarget(_hero.AttackRange, (int)_hero.FavoriteBuildingType, _hero.BulletName > 0, out buildingDest);
            // When a target exists, processAttackNextTarget selects and begins it, and
            // GoToAttackState then re-enters the attack state that matches RangeAttack().
            if (bFound)
            {
                processAttackNextTarget();
                GoToAttackState();
            }
            else
            {
                // With nothing to attack, the hero walks to a patrol point.
                Vector3 patrolPos = SelPatrolPoint();
                BehaviorMove action = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
                if (action != null)
                {
                    action.SetTarget(patrolPos);
                    GotoState(StateType.Move);
                }
            }
        }
        else if (_state == StateType.Attack || _state == StateType.RangeAttack)
        {
            // An attack that ended, for example because the target fell, moves on to the next
            // target.
            processAttackNextTarget();
        }
        else if (_state == StateType.Teleport)
        {
            // After a teleport, the commanded building is attacked if there is one; otherwise a
            // target is chosen automatically.
            if (_currentCommandParam.destBuilding != null)
            {
                processAttackNextTarget(_currentCommandParam.destBuilding);
            }
            else
            {
                processAttackNextTarget();
                GoToAttackState();
            }
        }
        else if (_state == StateType.VisableInShrine)
        {
            // On arriving at the shrine, the hero and its DPS and HP plates are hidden.
            if (_hero.isVisiable)
            {
                _hero.SetVisiable(false);
                _hero.ShowHideDpsPlat(false);
                _hero.ShowHideHpPlat(false);
            }
        }
        else
        {
            (GetBehavior(typeof (BehaviorIdle)) as BehaviorIdle).SetTimer(getIdleTime());
            GotoState(StateType.Idle);
        }
    }

    private void GoToAttackState()
    {
        GotoState(_hero.RangeAttack() ? StateType.RangeAttack : StateType.Attack);
    }

    /// <summary>
    /// Runs the skill hooks for moving into and out of MoveToUseSkill, and clears a deferred skill
    /// selection when leaving Idle. It then picks the behavior for st, sets _state, and swaps
    /// behaviors. Re-entering the same behavior skips ExecuteEnd but still calls ExecuteBegin.
    /// </summary>
    private void GotoState(StateType st)
    {
        var lastbehavior = _runBehavior;
        if (_state == StateType.MoveToUseSkill && _state != st)
        {
            _hero.onChancelExecSkill(nextToExecuteSkillId);
        }
        if (st == StateType.MoveToUseSkill && _state != st)
        {
            _hero.onFakeUseSkill(nextToExecuteSkillId);
        }
        if (_state == StateType.Idle && st != _state && _willRemoveSkillSelectEffectInNextAttack)
        {
            _hero.CancelUseSkill(nextToExecuteSkillId);
            foreach (BuildingBase building in buildingList)
            {
                if (building.IsDestroyedOrLevel0())
                {
                    continue;
                }
                building.PlayShaderEffectEnd(BuildingBase.ShaderEffect.Blizzard);
            }
            _willRemoveSkillSelectEffectInNextAttack = false;
        }
        switch (st)
        {
            case StateType.Idle:
                if (FirstTimeIdle)
                {
                    _hero.SetFaceDir(Vector3.zero - _hero.Position);
                    FirstTimeIdle = false;
                }
                BehaviorIdle behaviorIdle = GetBehavior(typeof (BehaviorIdle)) as BehaviorIdle;
                if (behaviorIdle != null)
                {
                    // Each entry into Idle recalculates the wait from getIdleTime.
                    behaviorIdle.SetTimer(getIdleTime());
                }
                _runBehavior = behaviorIdle;

                break;

            // Move and MoveToUseSkill share BehaviorMove; the caller sets its target before
            // calling GotoState.
            case StateType.Move:
            case StateType.MoveToUseSkill:
                BehaviorMove behavior = GetBehavior(typeof (BehaviorMove)) as BehaviorMove;
                _runBehavior = behavior;
                break;

            case StateType.PlaySkillAnimation:
            case StateType.PlaySkillAnimation2:
                var b = GetBehavior(typeof (BehaviorPlayAnimationOnce)) as BehaviorPlayAnimationOnce;
                var index = st == StateType.PlaySkillAnimation
                    ? (int) Unit.UnitAnimationState.skill1Cast
                    : (int) Unit.UnitAnimationState.skill2Cast;

                b.setClip((Unit.UnitAnimationState) index, _hero.GetTargetOrientation(_hero.FaceDir));
                _runBehavior = b;
                // _state still holds the previous state here, so the first argument reports
                // whether the hero was attacking before the animation.
                _hero.SetSkillAnimCompleteNextDo(
                    _state == StateType.Attack || _state == StateType.RangeAttack,
                    commandAttackToBuild,
                    b); // 此方法执行中会使用到_runBehavior

                break;
            case StateType.Attack:
                BehaviorAttack behaviorAttack = GetBehavior(typeof (BehaviorAttack)) as BehaviorAttack;
                _runBehavior = behaviorAttack;

                break;
            case StateType.Teleport:
                BehaviorTeleport behaviorTeleport = GetBehavior(typeof (BehaviorTeleport)) as BehaviorTeleport;
                _runBehavior = behaviorTeleport;
                break;

            case StateType.RangeAttack:
                BehaviorRangeAttack behaviorRangeAttack = GetBehavior(typeof (BehaviorRangeAttack)) as BehaviorRangeAttack;
                _runBehavior = behaviorRangeAttack;
                break;

	        // Heads for the first shrine the role owns. Without a shrine the hero is hidden at
	        // once and _runBehavior keeps its earlier value, which is begun again below.
	        case StateType.VisableInShrine:
                var bs = new List<BuildingBase>();
	            _hero.Role.GetAllBuildingByType((int) BuildingBase.TYPE.Shrine, bs,false);
                var shrineBuilding = bs.Count > 0 ? bs[0] as BuildingShrine : null;
                if (shrineBuilding == null)
                {
                    _hero.SetVisiable(false);
                }
                else
                {
                    BehaviorMove behaviorMove2 = GetBehavior(typeof (BehaviorMove)) as BehaviorMove;
                    behaviorMove2.setMoveSpeed(_hero.Speed);
                    behaviorMove2.SetTarget(shrineBuilding.DoorPosition);
                    // A move already in progress is restarted so that the new door target takes
                    // effect.
                    if (behaviorMove2.IsRun())
                    {
                        behaviorMove2.ExecuteEnd();
                        behaviorMove2.ExecuteBegin();
                    }
                    _runBehavior = behaviorMove2;
                }
	            break;
            case StateType.Death:
                // A dying hero clears any blizzard range and its shader effect.
                if (_hero.hasRangeBlizzard())
                {
                    _hero.getRangeBlizzard().Hide();
                    foreach (BuildingBase building in buildingList)
                    {
                        if (building.IsDestroyedOrLevel0())
                        {
                            continue;
                        }
                        building.PlayShaderEffectEnd(BuildingBase.ShaderEffect.Blizzard);
                    }
                }
                var dy = GetBehavior(typeof (BehaviorDeath)) as BehaviorDeath;
                _runBehavior = dy;
                
                break;
            // Empty and any unhandled state throw.
            default:
                throw new ArgumentOutOfRangeException("st " + st);
        }
        // _state is assigned only after the switch, so every branch above still sees the previous
        // state.
        _state = st;

        if (_runBehavior != null)
        {
            if (_runBehavior != lastbehavior && lastbehavior != null)
            {
                lastbehavior.ExecuteEnd();
            }
            _runBehavior.ExecuteBegin();
        }
    }

    /// <summary>
    /// Treats a missing behavior, the Idle state, or a stopped behavior as a finished command.
    /// </summary>
    private bool checkCommandFinish()
    {
        if (_runBehavior == null || _state == StateType.Idle || !_runBehavior.IsRun())
        {
            return true;
        }
        return false;
    }

    // 只能是处于１.从玩家点击，2.攻击到１个目标，满足血量要求，向下一个目标出发(Play False)
    private void processAttackNextTarget(BuildingBase destBuild = null)
    {                    
        // isPlay is true only for automatic selection, and it is passed on to SetBuildingTarget.
        bool isPlay = (destBuild == null);
        // Marks Attack as the pending follow-up, so a move that ends later resumes targeting in
        // DoNextBehavior.
        _nextState = StateType.Attack;
        BuildingBase buildingForDest = null;
        if (destBuild == null)
        {
            bool r = _hero.SelBuildingTarget(_hero.AttackRange, (int) _hero.FavoriteBuildingType, _hero.BulletName > 0, out buildingForDest);
            // Goes to Idle unless the search succeeded and produced either a building or a live
            // targetPoly; in the latter case the attack goes on with a null building.
            if (!r || (buildingForDest == null && (_hero.targetPoly == null || _hero.targetPoly.IsDestroyed())))
            {
                GotoState(StateType.Idle);
                return;
            }
        }
        else
        {
            // An explicit target first clears whatever target the unit had.
            _unit.ClearTarget();
            buildingForDest = destBuild;
        }
        // Here the behavior is chosen by RangeAttack(), while Command uses BulletName for the same
        // choice.
        if (_hero.RangeAttack())
        {
            var dd = GetBehavior(typeof (BehaviorRangeAttack)) as BehaviorRangeAttack;

            if (dd != null)
            {
                dd.SetBuildingTarget(buildingForDest, _hero.AttackRange,
                    _hero.AttackPerSecond, _hero.GetBufferedDamagePerAtack(),isPlay);
                GotoState(StateType.RangeAttack);
            }
            else
            {
                GotoState(StateType.Idle);
            }
        }
        else
        {
            var dd = GetBehavior(typeof (BehaviorAttack)) as BehaviorAttack;

            if (dd != null)
            {
                dd.SetBuildingTarget(buildingForDest, _hero.AttackRange, _hero.AttackPerSecond,
                    _hero.GetBufferedDamagePerAtack(), isPlay);
                GotoState(StateType.Attack);
            }
            else
            {
                GotoState(StateType.Idle);
            }
        }
    }

    /// <summary>
    /// Set when a skill walk ends out of range; GotoState clears the skill selection and resets
    /// this flag when the hero next leaves Idle.
    /// </summary>
    private bool _willRemoveSkillSelectEffectInNextAttack = false;
    private StateType _state = StateType.Empty;
    /// <summary>
    /// The pending follow-up state; processAttackNextTarget sets it and DoNextBehavior consumes it.
    /// </summary>
    private StateType _nextState = StateType.Empty;

    private enum StateType
    {
        Empty,
        Idle,
        Move,
        PlaySkillAnimation,
        PlaySkillAnimation2,
        Attack,
        Teleport,
        RangeAttack,
        MoveToUseSkill,
        VisableInShrine,
        Death
    }

    public int nextToExecuteSkillId = -1;//MoveTo后面有ExecuteSkill
    CommandType nextCommandForBuildingNvPoly = CommandType.none;//在需要observer生成,但是没有生成时，储存需要进行的操作
    /// <summary>
    /// Parameters saved with the deferred command; Update copies them back before replaying it.
    /// </summary>
    private CommandParam nextCommandParamForBUildingNvPoly = new CommandParam();
    BuildingBase commandAttackToBuild;//关闭可行走区域时，保留updateTip正确处理攻击状态

    #region ForBeatBacking
    
    /// <summary>
    /// Moves the unit along _beatDir at _BeatBackVelocity per second; for example, a velocity of 10
    /// and a dt of 0.02 move it 0.2 units. The knock-back ends once the squared distance from
    /// _NowSelfPos reaches _BeatBackRemove, and that last step is still applied.
    /// </summary>
    private void BeatBacking(float dt)
    {
        Vector3 ypos = _beatDir * _BeatBackVelocity * dt;
        Vector3 newPos = lr.Position + ypos;
        if ((_NowSelfPos - newPos).sqrMagnitude >= _BeatBackRemove)
        {
            _isBeatBack = false;
            OnEndofStopAi();
        }else if(_runBehavior!=null)
        {
            // A melee attack's _deltaTime keeps accumulating during the knock-back, so its timing
            // keeps advancing while the hero is pushed back.
            if (_runBehavior is BehaviorAttack)
            {
                (_runBehavior as BehaviorAttack)._deltaTime += dt;
            }
        }
        lr.Position = newPos;
    }

    #endregion
}
