/*
 * Drives a villager through a two-state loop of moving and idling. Patrol picks a run of three to
 * five target points from VillagerManager and then heads to the main building's door. Move2Home
 * sends the villager there at triple speed. Each time the running behavior finishes, Update calls
 * DoNextBehavior, which moves Move to Idle and Idle to the next Move. When the villager reaches
 * home it is hidden without stopping its AI, and it reappears at the door on the next patrol pick.
 */
using UnityEngine;
    
class ControllerVillager : ControllerBase
{
    public enum CommandType : int
    {
        Patrol = 1,         // 巡逻
        Move2Home = 2,      // 回家
	}

    enum StateType : int
    {
        Empty = 0,
        Idle = 1,
        Move = 2,
    }

    Villager _villager;

    bool    _bPatrol = false;
    int     _patrolCount = 0;
    bool    _bStayHome = false;

    /// <summary>
    /// The controller starts in Empty, in which DoNextBehavior does nothing, so the villager stays
    /// still until a command arrives.
    /// </summary>
    StateType _state = StateType.Empty;
    
    public ControllerVillager(UnitObj unitObj): base(unitObj)
    {
        _villager = unitObj.unit as Villager;
        AddBehavior(new BehaviorIdle(lr));
		AddBehavior(new BehaviorJump(lr));
        AddBehavior(new BehaviorMove(lr));

        (GetBehavior(typeof(BehaviorMove)) as BehaviorMove).setMoveSpeed(6);
        (GetBehavior(typeof(BehaviorMove)) as BehaviorMove).bCanJump = lr.unit.Role == Level.Instance.DefendRole;
    }

    public override void Command(int type)
    {
        var ct = (CommandType)type;

        switch (ct)
        {
            // 巡逻
            case CommandType.Patrol:
                _bPatrol = true;
                // Random.Range with int arguments excludes the maximum, so the count is 3, 4 or 5.
                _patrolCount = Random.Range(3, 6);
                BehaviorMove bmPatrol = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
                if (bmPatrol != null)
                {
                    var targetPos = SelPatrolPointInActors();

                    bmPatrol.setMoveSpeed( 6 );
                    bmPatrol.SetTarget(targetPos);
                    // 移动到随机出的巡逻点
                    GotoState(StateType.Move);
                }
                break;
            // 回家
            case CommandType.Move2Home:
                // Clearing _bPatrol means that once the villager is home, the idle step hides it
                // instead of starting another patrol.
                _bPatrol = false;
                _bStayHome = true;
                BehaviorMove bmMove2Home = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
                if (bmMove2Home != null)
                {
                    var targetPos = SelHomePoint();

                    // Home runs go at 18, three times the patrol speed of 6.
                    bmMove2Home.setMoveSpeed(18);
                    bmMove2Home.SetTarget(targetPos);
                    // 移动到小屋
                    GotoState(StateType.Move);
                }
                break;
        }        
    }

    public override void Update(float dt)
    {
        base.Update(dt);
        if (_runBehavior != null)
        {
            _runBehavior.Run(dt);
            if(!_runBehavior.IsRun())
            {
                DoNextBehavior();
            }
        }
        else
        {
			DoNextBehavior();
        }
    }
    public override void DoNextBehavior()
    {
        // Arriving anywhere first starts an idle period of 3 to 10 seconds.
        if ( _state == StateType.Move )
        {
            GotoState(StateType.Idle);
            // 回家后隐藏
            if (_bStayHome)
            {
                // The villager is hidden but keeps running AI, so the idle timer still expires and
                // the patrol can resume.
                _villager.SetVisiableNotDisableAI(false);
            }
        }
        else if( _state == StateType.Idle)
        {
            // 继续巡逻
            if ( _bPatrol)
            {
                BehaviorMove bmOnIdle = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
                if (bmOnIdle != null)
                {  // 重新选出巡逻点
                    var targetPos = SelPatrolPointInActors();
                    bmOnIdle.SetTarget(targetPos);
                    GotoState(StateType.Move);
                }
			}
			// 消失
			else
			{
				if (_villager.isVisiable)
				{
					_villager.SetVisiable(false);
				}
			}
        }
    }

    /// <summary>
    /// Worked example with a count of 3: the Patrol command uses it to 2, the two idle steps that
    /// follow use it to 1 and then 0, and the next pick finds 0. That pick resets the count, sets
    /// _bStayHome and returns the home door.
    /// </summary>
    protected Vector3 SelPatrolPointInActors()
    {
        // 先瞬移到家门口
        if (_bStayHome)
        {
            // If the villager was hidden at home, it is placed at the door and shown before it
            // walks out.
            _villager.Position = SelHomePoint();
            _villager.SetVisiableNotDisableAI(true);
            _bStayHome = false;
        }

        // 巡逻次数用完后回家
        if (_patrolCount < 1)
        {
            _patrolCount = Random.Range(3, 6);
            _bStayHome = true;
            return SelHomePoint();
        }
        _patrolCount--;

		ActorBase selTarget = VillagerManager.Instance.SelTarget();
        if (selTarget == null)
        {
            // If the manager has nothing to offer, the villager walks home and the count has still
            // been used.
            return SelHomePoint();
        }
				
        // The previous target is given back to the manager before the new one is stored.
        VillagerManager.Instance.BackTarget(_villager.SelTarget );
		_villager.SetSelTarget(selTarget);

        return selTarget.GetDoorPositon();
    }

    protected Vector3 SelHomePoint()
    {
        // 返回镇中心于一体的建筑,于一体建筑的出门口。
        // 用Town作为家
        BuildingMain mainCenter = Level.Instance.DefendRole.BuildingMain;
        return mainCenter.DoorPosition;
    }

    /// <summary>
    /// Picks the behavior for the new state, calls ExecuteBegin on it, and only then records the
    /// state.
    /// </summary>
    void GotoState(StateType st)	// 物件重据不一样的状态会做出不同的反映
    {  
        switch (st)
        {
            // 开始
            case StateType.Idle:
                BehaviorIdle bi = GetBehavior(typeof(BehaviorIdle)) as BehaviorIdle;
                if (bi != null)
                {
                    bi.SetTimer(Random.Range(3f, 10f));
                }
                _runBehavior = bi;
                break;
            // 移动
            case StateType.Move:
                BehaviorMove bm = GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
                _runBehavior = bm;
                break;
        }

        if( _runBehavior != null )
        {
            _runBehavior.ExecuteBegin();
        }
        _state = st;
    }
}
