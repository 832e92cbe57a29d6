/*
 * Queues work from unit controllers and runs it later in batches. Drop requests pair a callback
 * with a position; ProcessDropUnitEvent calls each one in order and then empties the list.
 * Behavior requests hold at most one entry per controller. ProcessRequest serves them from the
 * front, but only once the scene's navmesh exists, wall-linked building updates are off and poly
 * separation is complete, and it then sizes the next batch from the navmesh poly count. The
 * ReplayOp methods unpack an id with a building id in the high 16 bits and a unit id in the low 16
 * bits, and push move, attack or explode commands onto that unit's controller.
 */
using System;
using System.Collections.Generic;
using Replays;
using UnityEngine;

/// <summary>
/// 控制单位的资料结构
/// 只做决策，不直接控制单位动作，动作交给子controller去决策。
/// </summary>
internal class ControllerManager
{
    /// <summary>
    /// Callback that ProcessDropUnitEvent calls with the position stored beside it in a
    /// DropUnitEvent.
    /// </summary>
    public delegate void DelDropUnit(Vector3 pos);

    private readonly List<DropUnitEvent> _requestDropEvent = new List<DropUnitEvent>();
    private readonly List<BehavirorRequestInfo> _requestInfos = new List<BehavirorRequestInfo>();
    /// <summary>
    /// Batch size for the next ProcessRequest call. It starts at 5 and is recomputed after every
    /// served batch to a value from 1 to 5.
    /// </summary>
    private int _processCount = 5;

    public void RequestDropUnitEvent(DropUnitEvent e)
    {
        _requestDropEvent.Add(e);
    }

    public void ProcessDropUnitEvent()
    {
        for (int i = 0; i < _requestDropEvent.Count; i++)
        {
            // The loop bound is read on every pass and the list is cleared only afterwards, so an
            // event queued from inside a callback still runs in this same pass and is then cleared
            // with the rest.
            _requestDropEvent[i].del(_requestDropEvent[i].pos);
        }
        _requestDropEvent.Clear();
    }

    public void RequestDoNextBehavior(ControllerBase controller)
    {
        int index = -1;
        for (int i = 0, cnt = _requestInfos.Count; i < cnt; i++)
        {
            if (_requestInfos[i].controller == controller)
            {
                index = i;
                break;
            }
        }
        // A controller that is already queued is not added again, so it keeps its original place
        // and waits in one slot only.
        if (index >= 0)
        {
            return;
        }
        _requestInfos.Add(new BehavirorRequestInfo(controller));
    }

    public void RemoveDoNextBehavior(ControllerBase controller)
    {
        // Only the first match is removed; RequestDoNextBehavior never stores more than one entry
        // per controller.
        for (int i = _requestInfos.Count, j = 0; j < i; j++)
        {
            if (_requestInfos[j].controller == controller)
            {
                _requestInfos.RemoveAt(j);
                break;
            }
        }
    }
    
    public void ClearProcessRequest()
    {
        // Both queues are dropped without running any request or callback.
        _requestInfos.Clear();
        _requestDropEvent.Clear();
    }

    public void ProcessRequest()
    {
        // While the navmesh is missing or incomplete, or wall-linked buildings are being updated,
        // nothing is served and every request stays queued for a later call.
        if (Level.Instance.gameScene.bUpdateWallLinkedBuilding || Level.Instance.gameScene.GetNavMesh() == null
            || !Level.Instance.gameScene.GetNavMesh().IsSeparationPolyComplete())
        {
            return;
        }

        int requestList = _requestInfos.Count;

        if (requestList == 0)
        {
            return;
        }

        // Clamp so GetRange below never reads past the end. For example, a batch size of 5 with 3
        // queued serves 3.
        if (_processCount > requestList)
        {
            _processCount = requestList;
        }

        // The oldest requests are served first, and at most _processCount of them per call. The
        // rest wait for later frames.
        // The served entries are taken off the queue before any of them runs. A controller that queues
        // itself again during DoNextBehavior lands at the end and is not removed by this call.
        List<BehavirorRequestInfo> served = _requestInfos.GetRange(0, _processCount);
        _requestInfos.RemoveRange(0, _processCount);
        for (int i = 0; i < _processCount; i++)
        {
            ControllerBase behavior = served[i].controller;
            behavior.DoNextBehavior();
        }

        // The next batch size is 1200 divided by the poly count in integer maths, clamped to 1..5.
        // For example, 200 polys give 6, which is capped to 5; 400 polys give 3; 2000 polys give
        // 0, which is raised to 1.
        int navCount = Level.Instance.gameScene.GetNavMesh().GetPolyListCount();

        int navProcessCount = 1200 / navCount;

        _processCount = Math.Max(1, navProcessCount);
        _processCount = Math.Min(5, _processCount);
    }

    public bool HasRequestNotProcess()
    {
        return _requestInfos.Count > 0;
    }

    public void ReplayOp_MoveTo(Vector3 targetPos, int id)
    {
        // The id 0x00030007 gives building 3 and unit 7. A building field of 65535 skips the
        // building lookup, so the move then has no building target.
        int buildingId = 65535 & (id >> 16);
        int unitId = 65535 & (id);
        Unit us = Level.Instance.unitManager.GetUnit(unitId);

        if (us != null)
        {
            BuildingBase bb = null;

            if (buildingId != 65535)
            {
                bb = Level.Instance.DefendRole.GetBuilding(buildingId);

                if (bb!=null)
                {
                    us.SelTargetBuilding(bb);
                }
            }

            // The move behavior gets the point and the building (null when none) and is then
            // started directly on the unit's controller.
            var behaviorMove = us.controller.GetBehavior(typeof(BehaviorMove)) as BehaviorMove;

            if (behaviorMove != null)
            {

                behaviorMove.SetTarget(targetPos, false);
                behaviorMove.SetAttackBuildingTarget(bb);
                us.controller.DoBehavior(behaviorMove);

            }
        }
    }

    public void ReplayOp_AttackBuilding(int id, Vector3 attackPos)
    {
        int buildingId = 65535 & (id >> 16);
        int unitId = 65535 & (id);

        Unit fightUnit = Level.Instance.unitManager.GetUnit(unitId);
        if (fightUnit != null)
        {
            // Soldiers and heroes first force their ranged or melee behavior, chosen by
            // RangeAttack, onto the building, then switch their controller to its AttackTarget
            // command.
            if (fightUnit.GetUnitType == Unit.UnitType.Soldier || fightUnit.GetUnitType == Unit.UnitType.Hero)
            {
                BuildingBase targetBuiding = Level.Instance.DefendRole.GetBuilding(buildingId);

                if (fightUnit.RangeAttack())
                {
                    //远程
                    BehaviorRangeAttack behavior = fightUnit.controller.GetBehavior(typeof(BehaviorRangeAttack)) as BehaviorRangeAttack;

                    behavior.SetForceAttackBuilding(targetBuiding, attackPos);
                }
                else
                {
                    BehaviorAttack behavior = fightUnit.controller.GetBehavior(typeof (BehaviorAttack)) as BehaviorAttack;

                    behavior.SetForceAttackBuilding(targetBuiding, attackPos);
                }

                if (fightUnit is Soldier)
                {
                    // The building is set before the command because ControllerSoldier's
                    // AttackTarget case reads the stored _buildingTarget.
                    ControllerSoldier unitController = (fightUnit.controller as ControllerSoldier);

                    if (unitController != null)
                    {
                        unitController.SetAttackBuildingTarget(targetBuiding);
                        unitController.Command((int)ControllerSoldier.CommandType.AttackTarget);
                    }
                }
                else if (fightUnit is HeroBase)
                {
                    ControllerHero unitController = (fightUnit.controller as ControllerHero);

                    if (unitController != null)
                    {
                        unitController.CurrentCommandParm.destBuilding = targetBuiding;
                        unitController.Command((int)ControllerHero.CommandType.AttackTarget);
                    }
                }
            }
            else if (fightUnit.GetUnitType == Unit.UnitType.Tower)
            {
                // For a tower, the high 16 bits name a target unit rather than a building and are
                // looked up in the unit manager.
                Unit targetUnit = Level.Instance.unitManager.GetUnit(buildingId);

                if (targetUnit != null)
                {
                    ControllerTower unitController = (fightUnit.controller as ControllerTower);

                    if (unitController != null)
                    {
                        unitController.ForceAttack(targetUnit);
                    }
                }
            }
        }
    }

    public void ReplayOp_TrapExplode(int id)
    {
        // Here the whole id is the trap's unit id, with no bit packing.
        int buildingId = id;

        Unit trap = Level.Instance.unitManager.GetUnit(buildingId);

        if (trap != null)
        {
            ControllerTrap trapcontroller =  (trap.controller as ControllerTrap);

            if (trapcontroller != null)
            {
                trapcontroller.Command((int)ControllerTrap.CommandTrapType.Explode);
            }
        }
    }

    #region 需要处理的处理的请求数据结构

    /// <summary>
    /// One queued request; ProcessRequest later calls DoNextBehavior on this controller.
    /// </summary>
    public class BehavirorRequestInfo
    {
        public ControllerBase controller;

        public BehavirorRequestInfo(ControllerBase controller)
        {
            this.controller = controller;
        }
    }

    /// <summary>
    /// A deferred drop: the callback and the position that will be passed to it.
    /// </summary>
    public class DropUnitEvent
    {
        public DelDropUnit del;
        public Vector3 pos;

        public DropUnitEvent(DelDropUnit del, Vector3 pos)
        {
            this.del = del;
            this.pos = pos;
        }
    }

    #endregion
}
