/*
 * Runs a worker's build cycle. SetBuildingBase assigns a target and sends the worker to a random
 * walkable spot near it. On arrival the worker builds for a random 3 to 7 seconds, then moves to a
 * new spot and builds again. When the target stops being processed, or a building run ends, the
 * worker is set to leisure, sent back to its shack door and hidden there, and WorkerManage is
 * asked to start any work that is still pending. The _state field both picks what Update checks
 * each frame and decides where DoNextBehavior goes when the behavior ends.
 */
using UnityEngine;

class ControllerWorker : ControllerBase
{
    public enum WorkerCommandType
    {
        MoveToBuild = 0,
        Building = 1, // 建造
        BackHome = 2, //回家
        FollowBuilding = 3, //跟随建造
        Wait = 4,
    }
    Worker _worker;
    #region 参数

    /// <summary>
    /// 农民小屋
    /// </summary>
    private BuildingWorkerShack _WorkerShack;
    private ActorBase _buildingTarget;
    private float _tempTime;
    private Vector3 _targetPostion;
    private float _buildTime = 5.0f;
    #endregion

    /// <summary>
    /// Wait means the worker is hidden at the shack. FollowBuilding is only a command and never
    /// becomes a state; it enters MoveToBuild.
    /// </summary>
    private WorkerCommandType _state = WorkerCommandType.Wait;
    public ControllerWorker(UnitObj unitObj): base(unitObj)
    {
        _worker = unitObj.unit as Worker;
        AddBehavior(new BehaviorBuilding(lr));
        AddBehavior(new BehaviorJump(lr));
        AddBehavior(new BehaviorMove(lr));

        (GetBehavior(typeof(BehaviorMove)) as BehaviorMove).setMoveSpeed(((Soldier)lr.unit).soldierSpeed );
        (GetBehavior(typeof(BehaviorMove)) as BehaviorMove).bCanJump = lr.unit.Role == Level.Instance.DefendRole;
    }

    public void SetWorkerShack(BuildingWorkerShack workerShack)
    {
        _WorkerShack = workerShack;
    }

    
    public void SetBuildingBase(ActorBase building)
    {
        _buildingTarget = building;
        lr.unit.SetVisiable(true);
        // The worker is placed at the shack door only from Wait. A worker still walking home in
        // BackHome starts from where it stands.
        if (_state == WorkerCommandType.Wait) // 农民处于站在家门口状态，开始建造操作
        {
            if (_WorkerShack != null && lr != null)
            {
                lr.transform.position = _WorkerShack.DoorPosition;
                lr.unit.Position = _WorkerShack.DoorPosition;
            }
        }
        _worker.SetWorkerStateBusy();
		Command((int)WorkerCommandType.MoveToBuild );

    }

    public ActorBase GetBuildingTarget
    {
        get { return _buildingTarget;}
    }
    public override void Command(int type)
    {
        var ct = (WorkerCommandType)type;

        switch (ct)
        {
            // 前往建造
            case WorkerCommandType.MoveToBuild:
                BehaviorMove bmMove = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
                if (bmMove != null)
                {
                    // Each trip picks a fresh random walkable position around the target, so
                    // workers spread around the building.
                    var targetPos = _buildingTarget.GetWorkerCanWalkPositonRandom();
                        
                    bmMove.SetTarget(targetPos);
                    bmMove.bCanJump = true;
                    // 移动
                    GotoState(WorkerCommandType.MoveToBuild);
                }
                break;
            // 建造
            case WorkerCommandType.Building:
                BehaviorBuilding bmBuiltdom= GetBehavior(typeof(BehaviorBuilding)) as BehaviorBuilding;
			    if (bmBuiltdom != null)
                {
                    bmBuiltdom.SetBuildingTarget(_buildingTarget);
                    GotoState(WorkerCommandType.Building);
                }
                break;
            // 回家
            case WorkerCommandType.BackHome:
                BehaviorMove bmMove2Home = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
                if (bmMove2Home != null)
                {
                    // The door position is remembered so that Update can see whether the shack's
                    // door has since changed.
                    _targetPostion = _WorkerShack.DoorPosition;
                    bmMove2Home.SetTarget(_WorkerShack.GetDoorPositon());
                    bmMove2Home.bCanJump = true;
                    // 移动
                    GotoState(WorkerCommandType.BackHome);
                }

                break;
            // 跟随建造
            case WorkerCommandType.FollowBuilding:
                BehaviorMove moveToBuildTarget = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
                if (moveToBuildTarget != null)
                {
                    var targetPos = _buildingTarget.GetWorkerCanWalkPositonRandom();
                    moveToBuildTarget.SetTarget(targetPos);
                    moveToBuildTarget.bCanJump = true;
                    // 移动
                    GotoState(WorkerCommandType.MoveToBuild);
                }
                break;
            default:
                // Wait has no command case and throws here.
                throw new System.ArgumentOutOfRangeException("type");
        }
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        // Base update still runs while paused; only the state logic is skipped.
        if (_isPause) return;

        if (_runBehavior != null && _runBehavior.IsRun())
        {
            _runBehavior.Run(dt);
            if (_state == WorkerCommandType.Building)
            {
                BuildAutoMove();
            }
            else if (_state == WorkerCommandType.MoveToBuild)
            {
                // If the target is no longer being processed while the worker is still walking to
                // it, the trip is dropped and the worker is reassigned or sent home.
                if (!_buildingTarget.IsWorkerProcessing())
                {
                    // 停止建造
                    WorkerLeiSure();
                    if (WorkerManage.Instance.HasWorkNotProcess)
                    {
                        WorkerManage.Instance.StartBuilding();
                    }
                }
            }

            else if (_state == WorkerCommandType.BackHome )
            {
                // When IsMoved reports false and the door differs from the stored one, BackHome is
                // reissued. That stores the new door and retargets the walk.
                if (!_WorkerShack.IsMoved() && _targetPostion != _WorkerShack.DoorPosition)
                {
                   Command((int)_state);
                }
            }
        }
        else
        {
            DoNextBehavior();
        }
    }
    void GotoState(WorkerCommandType st)	// 农民根据不一样的状态会做出不同的反映
    {
        switch (st)
        {
            // 建造
            case WorkerCommandType.Building:
                BehaviorBuilding bb = GetBehavior(typeof(BehaviorBuilding)) as BehaviorBuilding;
                _runBehavior = bb;
                this._tempTime = Time.time;
                // Random.Range with int arguments returns 3 to 7, so the worker shifts position
                // after that many whole seconds.
                this._buildTime = Random.Range(3,8);
                break;
            // 移动
            case WorkerCommandType.MoveToBuild:
                BehaviorMove bm = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
                _runBehavior = bm;
                break;
            // 返回家
            case WorkerCommandType.BackHome:
                BehaviorMove bmBackHome = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
                _runBehavior = bmBackHome;

                break;
            default:
                // Wait and FollowBuilding are not states that can be entered through here.
                throw new System.ArgumentOutOfRangeException("st");
        }

        if (_runBehavior != null)
        {
            _runBehavior.ExecuteBegin();
        }
        _state = st;
    }

    public override void DoNextBehavior()
    {
        if (_state == WorkerCommandType.MoveToBuild)
        { // 到达建造点，开始建造
            // The move behavior has stopped, so the worker has arrived and starts building.
            Command((int)WorkerCommandType.Building);
        }
        else if (_state == WorkerCommandType.Building)
        {
            //是否还存在未建造的建筑，如果有就自动转到下一个需要建造的
            WorkerLeiSure();
            if (WorkerManage.Instance.HasWorkNotProcess)
            {
                WorkerManage.Instance.StartBuilding();
            }
        }
        else if (_state == WorkerCommandType.BackHome)
        {
            lr.unit.SetVisiable(false);
            // _state is set directly without GotoState, so no behavior is started and IsBusy
            // becomes false.
            _state = WorkerCommandType.Wait;
        }
    }

    /// <summary>
    /// 建造一段时间后换个位置继续建造
    /// </summary>
    private void BuildAutoMove()
    {
        // Example: building started at time 12 with _buildTime 5. Once Time.time passes 17,
        // FollowBuilding moves the worker and the timer restarts when the worker next builds.
        if(Time.time - _tempTime > _buildTime)
        {
            Command((int)WorkerCommandType.FollowBuilding);

        }
    }

    /// <summary>
    /// A worker walking home counts as free and can be reassigned mid-walk.
    /// </summary>
    public bool IsBusy { get { return _state != WorkerCommandType.Wait && _state != WorkerCommandType.BackHome; } }

    /// <summary>
    /// The order matters. The worker is marked leisure and sent home before the manager is
    /// notified, and the target is cleared last, so any reassignment made during WorkerLeisure
    /// would lose its target.
    /// </summary>
    private void WorkerLeiSure()
    {
        _worker.SetWorkerStateLeisure();

        Command((int)WorkerCommandType.BackHome);
        WorkerManage.Instance.WorkerLeisure();
        _buildingTarget = null;
    }

    public void BuildingDrag()
    {
	// Reissues the walk to a fresh random spot around the current target.
	Command((int)WorkerCommandType.MoveToBuild);
    }
}
