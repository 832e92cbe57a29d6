/*
 * Walks a unit along a navigation path to a target. ExecuteBegin requests a path, the callback
 * either arms movement or ends the behavior on failure, and Run steps along path points each
 * frame. At a wall-flagged point, control passes to BehaviorJump as a sub-behavior until it lands.
 * When a building to attack is set, the move stops early once the attack behavior says the target
 * point is within attack range. An onResetPath unit message requests the path again while the
 * behavior runs.
 */
using UnityEngine;
using Navigation.Agent;
using System;

internal class BehaviorMove : BehaviorBase
{
    public bool bNotFindPath = false;
    protected Vector3 _targetPos;
    private float _speed = 10;
    private NavAgent.Point _point = new NavAgent.Point();
    public bool bCanJump = true;
    private bool _startMove = false;
    private readonly int _wallFlag;
    private BehaviorAttack _attack;
    private float _attackRange;
    private BuildingBase _buildingTarget;

    public BehaviorMove(UnitObj unit) : base(unit)
    {
        _wallFlag = Level.Instance.gameScene.GetFlagByName("wall");

        // The listener stays registered, so messages that arrive while the behavior is not running
        // are ignored in OnUnitMsg.
        MsgCenter.GamePlayCenter.AddListener(OnUnitMsg, MsgInternalDefine.Unit);
    }

    private void OnUnitMsg(MsgBase note)
    {
        if (!IsRun())
        {
            return;
        }
        if (this == null)
            return;
        MsgUnit msgUnit = note as MsgUnit;
        if (msgUnit == null)
            return;
        switch (msgUnit.msgType)
        {
            case MsgUnitDefine.onResetPath:
                ReFindPath();
                break;
            default:
                break;
        }
    }

    public void setMoveSpeed(float spd)
    {
        _speed = spd;
    }

    public override void ExecuteBegin()
    {
        base.ExecuteBegin();
        ReFindPath();
    }

    public override void ExecuteEnd()
    {
        base.ExecuteEnd();

        // Clearing the building target means the range stop applies only until the next
        // SetAttackBuildingTarget.
        _buildingTarget = null;
    }

    private void ReFindPath()
    {
        bNotFindPath = false;

        // bCanJump selects the jumping flag, so the path may cross walls that are then hopped over
        // in Run.
        int flag = bCanJump ?
            Level.Instance.gameScene.JumpingFlag :
            Level.Instance.gameScene.WalkingFlag;

        // Run does nothing until FindPathCallBack sets this flag, so the unit never steps along a
        // path that is not ready yet.
        _startMove = false;

        _unit.unit.NavAgent.FindPathSafely(new NavAgent.FindPathCallBack(FindPathCallBack),
            _unit.Position, _targetPos, flag, 0, _unit.unit.CanFly()
        );
    }

    private void FindPathCallBack(bool r)
    {
        // bNotFindPath is public, so an owner can tell a failed search from an arrival after the
        // behavior ends.
        bNotFindPath = !r;
        _startMove = true;
        if (bNotFindPath)
        {
            ExecuteEnd();
        }
    }

    public void SetTarget(Vector3 target, bool bRefind = false)
    {
        _targetPos = target;
        if (bRefind)
        {
            ReFindPath();
        }
    }
    public Vector3 GetTargetPos()
    {
        return _targetPos;
    }

    /// <summary>
    /// The range and the attack behavior are resolved only on the first call, while _attack is
    /// null, and later calls reuse them. Ranged units get BehaviorRangeAttack; other units get
    /// BehaviorAttack.
    /// </summary>
    public void SetAttackBuildingTarget(BuildingBase buildingTarget)
    {
        _buildingTarget = buildingTarget;

        if(_buildingTarget == null)
            return;

        if (_attack == null)
        {
			// 士兵和英雄统一了
            if(_unit.unit is Soldier){
                Soldier m_soldier  = _unit.unit as Soldier;
                _attackRange = m_soldier.Range;
            }else if(_unit.unit is HeroBase){
                HeroBase m_hero= _unit.unit as HeroBase;
                _attackRange = m_hero.AttackRange;
            }
			if(_unit.unit.RangeAttack()){
				_attack = _unit.unit.controller.GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack;
			}else{
            	_attack = _unit.unit.controller.GetBehavior(typeof(BehaviorAttack)) as BehaviorAttack;
			}
        }

        if (_attack != null)
        {
			// 将已经被选定的目的地传入到搜索逻辑中
			// 是否走向已被选定的寻址目标
            _attack.SetBuildingTarget(_buildingTarget, false);
        } 
    }

    public override void Run(float dt)
    {
        base.Run(dt);
        if (!_startMove)
        {
            return;
        }

        // This check is skipped while a jump is running, so the unit is never stopped in mid-air.
        if (_buildingTarget != null && _attack != null 
            && (_subBehavior == null || !_subBehavior.IsRun())
            && _attack.IsInAttackRange(_targetPos, _unit.Position, _attackRange))
        {
            ExecuteEnd();
            
            return;
        }

        if (_subBehavior != null && _subBehavior.IsRun())
        {
            _subBehavior.Run(dt);
            return;
        }

        Vector3 position = _unit.Position;
        
        // The position is flattened onto the ground plane before the path query.
        position.y = 0;

        // NextPoint returning false means the path is exhausted, which ends the move.
        bool r = !_unit.unit.NavAgent.NextPoint(position, _speed, dt, _point);
        if ( r )
        {
            ExecuteEnd();
        }
        else
        {
            if (_point.flag == _wallFlag)
            {
                // A jump starts only if a path point exists beyond the wall; otherwise execution
                // falls through to the normal step.
                r = !_unit.unit.NavAgent.NextPathPoint(position, _point);
                if (!r)
                {
                    BehaviorJump jump = _unit.unit.controller.GetBehavior(typeof(BehaviorJump)) as BehaviorJump;
                    if (jump != null)
                    {
                        jump.SetTarget(_point.pos);
                        // A launch speed of 10 with BehaviorJump's height of 2 gives a 0.4 s rise
                        // and a 0.8 s hop.
                        jump.setMoveSpeed(10);
                        _subBehavior = jump;
                        _subBehavior.ExecuteBegin();
                        return;
                    }
                }
            }

            // The step target is saved first, because CurPathPoint overwrites _point with the
            // current path point, which is used only for facing.
            Vector3 nextPos = _point.pos;

            if (_unit.unit.NavAgent.CurPathPoint(_point))
            {
                Vector3 targetDir = _point.pos - _unit.Position;

                _unit.Position = nextPos;

                _unit.unit.PlayClip(Unit.UnitAnimationState.Walk, targetDir.normalized, 1);
            }
            else
            {
                _unit.Position = nextPos;
            }
        }
    }
}
