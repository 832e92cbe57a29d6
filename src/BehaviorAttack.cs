/*
 * Runs one unit's attack on either a building or another unit as a small state machine of Move,
 * Ready, Attack and Idle, with NotSet as the resting value. A caller picks a target with
 * SetBuildingTarget, SetUnitTarget or SetForceAttackBuilding, then ExecuteBegin checks range and
 * either starts the unit's BehaviorMove as a sub-behavior toward a computed attack point or goes
 * straight to Ready. Each Run adds the frame time to _deltaTime, and Ready switches to Attack once
 * that reaches _attackTime. Entering Attack plays the attack clip and hooks AttackCallback to the
 * sprite's animation events; that callback plays sounds and calls TakeDamageTarget. When not
 * replaying, soldiers, heroes and towers write MoveTo and AttackTarget ops into the scene replay,
 * with ids packed into one int.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Type;
using Navigation;
using Replays;
using UnityEngine;

internal class BehaviorAttack : BehaviorBase
{
	/// <summary>
	/// Decides which of _buildingTarget or _unitTarget the position, range, kill and damage code
	/// read.
	/// </summary>
	protected enum AttackTargetType
	{
		Building = 0,
		Unit = 1
	}

	/// <summary>
	/// GotoState throws for NotSet, so NotSet is only ever assigned directly, by ExecuteBegin and
	/// ExecuteEnd.
	/// </summary>
	protected enum State
	{
		Move = 0,
		Attack = 1,
		Idle = 2,
		Ready = 3,
		NotSet = 4
	}

	/// <summary>
	/// Given the primary unit target, returns the unit list for an area hit; TakeDamageTarget calls
	/// it on every Aoe hit.
	/// </summary>
	public delegate List<Unit> UpdataAorTarget(Unit unit);

	/// <summary>
	/// Seconds an auto-attacking ground unit may stay in Move before it gives up; GotoState(Move)
	/// loads it into _moveTimer.
	/// </summary>
	private const float k_moveTimer = 6f;

	/// <summary>
	/// Attack range; for non-hero units given a building target, it is jittered by up to ±0.5 when
	/// it is at least 1.
	/// </summary>
	protected float _attackRanger;

	protected BuildingBase _buildingTarget;

	protected Unit _unitTarget;

	protected List<Unit> _AorUnitTarget;

	protected Vector3 _targetPos;

	protected DamageType _damageType;

	/// <summary>
	/// Seconds accumulated since the last attack started; Ready fires when this reaches
	/// _attackTime. It starts at 5, so the first attack is not delayed when the interval is 5 s or
	/// less.
	/// </summary>
	public float _deltaTime;

	/// <summary>
	/// Level time of the last attack start or ExecuteEnd; ExecuteBegin uses it to credit time spent
	/// outside this behavior.
	/// </summary>
	private float _lastTime;

	/// <summary>
	/// Seconds between attacks: 1/aps plus up to ±0.1 of jitter; for example, aps 2 gives 0.4 to
	/// 0.6.
	/// </summary>
	private float _attackTime;

	public float _damagePerAttack;

	/// <summary>
	/// One-shot flag set by SetForceAttackBuilding and consumed by the next ExecuteBegin.
	/// </summary>
	protected bool _bForceAttackBuilding;

	protected AttackTargetType _attackTargetType;

	private bool _bAttacking;

	/// <summary>
	/// Throttle for replay attack ops: set to 2 s when an op is recorded and counted down in Run.
	/// </summary>
	private float _attackRecordTimer;

	protected float _moveTimer;

	/// <summary>
	/// While true and in Move, ground units time out after k_moveTimer; it also selects the
	/// building attack-point method, and Ready clears it.
	/// </summary>
	protected bool _bAutoAttack;

	protected BehaviorAttack.UpdataAorTarget _delUpdataAorTarget;

	/// <summary>
	/// When false, CheckMove ends the behavior instead of walking into range.
	/// </summary>
	public bool canMove = true;

	protected State _state = State.NotSet;

	/// <summary>
	/// Only soldiers and heroes subscribe to unit messages, so only they react to the
	/// wall-destroyed message.
	/// </summary>
	public BehaviorAttack(UnitObj unit)
		: base(unit)
	{
		_deltaTime = 5f;
		_lastTime = 0f;
		if (unit.unit.GetUnitType == Unit.UnitType.Soldier || unit.unit.GetUnitType == Unit.UnitType.Hero)
		{
			MsgCenter.GamePlayCenter.AddListener(OnUnitMsg, MsgInternalDefine.Unit);
		}
	}

	/// <summary>
	/// Ends a running attack when a wall-destroyed message arrives and the current building target
	/// has BuildingType 11.
	/// </summary>
	private void OnUnitMsg(MsgBase note)
	{
		if (this == null || !IsRun())
		{
			return;
		}
		MsgUnit msgUnit = note as MsgUnit;
		if (msgUnit == null)
		{
			return;
		}
		switch (msgUnit.msgType)
		{
		case MsgUnitDefine.onDestroyWall:
			if (_attackTargetType == AttackTargetType.Building && _buildingTarget != null && _buildingTarget.BuildingType == 11)
			{
				ExecuteEnd();
			}
			break;
		}
	}

	/// <summary>
	/// Stores the end time so the next ExecuteBegin can add the gap to the attack timer.
	/// </summary>
	public override void ExecuteEnd()
	{
		base.ExecuteEnd();
		_lastTime = Level.Instance.levelTime;
		_state = State.NotSet;
	}

	/// <summary>
	/// Detaching the sprite's event delegate stops AttackCallback, and so any further damage, from
	/// firing for this unit.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		_unit.unit.animatedSprite.animationEventDelegate = null;
		_delUpdataAorTarget = null;
	}

	public override void ExecuteBegin()
	{
		base.ExecuteBegin();
		_state = State.NotSet;
		_bAttacking = false;
		_attackRecordTimer = 0f;
		// A forced building attack skips the range check and cooldown: the unit is placed at the
		// stored point and attacks at once.
		if (_bForceAttackBuilding)
		{
			ForceStartAttackBuilding();
			return;
		}
		// For unit targets the time away is added to the existing cooldown; for buildings it
		// replaces it. Example: _lastTime 10 and levelTime 12.5 give a building attacker
		// _deltaTime 2.5.
		if (_attackTargetType == AttackTargetType.Unit)
		{
			_deltaTime += Level.Instance.levelTime - _lastTime;
		}
		else
		{
			_deltaTime = Level.Instance.levelTime - _lastTime;
		}
		CheckMove();
	}

	/// <summary>
	/// Plain 2D distance test between two points, with no footprint allowance.
	/// </summary>
	public bool IsInAttackRange(Vector3 targetPos, Vector3 mpos, float range)
	{
		return NavGeometry.NearEnoughWith2D(targetPos, mpos, range);
	}

	/// <summary>
	/// Measures from the unit, with y flattened, to the current target. A positive range against a
	/// building grows by half its BlockSize, so it counts from the footprint edge; range 1.5 with
	/// BlockSize 3 gives 3. A zero or negative range passes unchanged.
	/// </summary>
	public bool IsInAttackRange(float range)
	{
		Vector3 pos = _unit.Position;
		pos.y = 0f;
		float num = range;
		if (range > 0f)
		{
			if (_attackTargetType == AttackTargetType.Building)
			{
				range += _buildingTarget.BlockSize * 0.5f;
			}
			num = range;
		}
		return NavGeometry.NearEnoughWith2D(pos, TargetPosition(), num);
	}

	/// <summary>
	/// With bHasSelTargetPos, range is checked against _targetPos, the chosen attack point, rather
	/// than the target itself. Ranged units and unit targets need only range. A melee attack on a
	/// non-wall building also fails if the line from the unit to the block-poly center crosses a
	/// "wall" field.
	/// </summary>
	protected bool CanAttack(bool bHasSelTargetPos = false)
	{
		bool flag = (bHasSelTargetPos ? IsInAttackRange(_unit.Position, _targetPos, _attackRanger) : IsInAttackRange(_attackRanger));
		if (_unit.unit.RangeAttack() || _attackTargetType == AttackTargetType.Unit)
		{
			return flag;
		}
		if (flag && !(_buildingTarget is BuildingWall))
		{
			NavPoly polyRet;
			Vector3 interPointRet;
			if (Level.Instance.gameScene.GetNavMesh().IntersectByBlockField(_unit.Position, _buildingTarget.GetBlockPoly().Center, Level.Instance.gameScene.GetFlagByName("wall"), out polyRet, out interPointRet))
			{
				return false;
			}
		}
		return flag;
	}

	protected void CheckMove()
	{
		// flag is true when the unit is out of attack range.
		bool flag = !CanAttack();
		if (!canMove && flag)
		{
			ExecuteEnd();
		}
		else if (flag)
		{
			_targetPos = CaculateAttackPosition();
			// Re-issues the move only when it is not already moving to this exact point, which
			// avoids restarting the path and recording a duplicate MoveTo op.
			if (_state != State.Move || !(_targetPos == (_unit.unit.controller.GetBehavior(typeof(BehaviorMove)) as BehaviorMove).GetTargetPos()))
			{
				GotoState(State.Move);
				AddMoveOp();
			}
		}
		else
		{
			GotoState(State.Ready);
		}
	}

	/// <summary>
	/// Changes only the target and the auto flag; range, rate and damage keep their earlier values.
	/// </summary>
	public void SetBuildingTarget(BuildingBase target, bool bAutoAttack = true)
	{
		_buildingTarget = target;
		_attackTargetType = AttackTargetType.Building;
		_bAutoAttack = bAutoAttack;
	}

	public BuildingBase GetBuildingTarget()
	{
		return _buildingTarget;
	}

	/// <summary>
	/// Example for a non-hero: ranger 3 and aps 1 give a range of 2.5 to 3.5 and an interval of 0.9
	/// to 1.1 s. Heroes keep the exact values.
	/// </summary>
	public void SetBuildingTarget(BuildingBase target, float ranger, float aps, float damage, bool bAutoAttack = true)
	{
		SetBuildingTarget(target);
		_attackRanger = ranger;
		_attackTime = 1f / aps;
		if (_unit.unit.GetUnitType != Unit.UnitType.Hero)
		{
			if (_attackRanger >= 1f)
			{
				_attackRanger += UnityEngine.Random.Range(-0.5f, 0.5f);
			}
			_attackTime += UnityEngine.Random.Range(-0.1f, 0.1f);
		}
		_damagePerAttack = damage;
		_bAutoAttack = bAutoAttack;
	}

	public void SetUnitTarget(Unit target, bool bAutoAttack = false)
	{
		_unitTarget = target;
		_attackTargetType = AttackTargetType.Unit;
		_bAutoAttack = bAutoAttack;
	}

	/// <summary>
	/// Unlike the building overload, the interval jitter applies to every unit type.
	/// </summary>
	public void SetUnitTarget(Unit target, float ranger, float aps, float damage, DamageType damageType, bool bAutoAttack = false)
	{
		SetUnitTarget(target, false);
		_attackRanger = ranger;
		_attackTime = 1f / aps + UnityEngine.Random.Range(-0.1f, 0.1f);
		_damagePerAttack = damage;
		_damageType = damageType;
		_bAutoAttack = bAutoAttack;
		// If enough time has already built up, this jumps straight to Attack, skipping Ready and
		// any range check.
		if (target != null && _deltaTime >= _attackTime)
		{
			GotoState(State.Attack);
		}
	}

	/// <summary>
	/// TakeDamageTarget overwrites this list with the delegate's result on every Aoe hit.
	/// </summary>
	public void SetAorAttackUnitTarget(List<Unit> targets)
	{
		_AorUnitTarget = targets;
	}

	public override void Run(float dt)
	{
		base.Run(dt);
		// When the target is dead, a swing whose clip is still playing is allowed to finish;
		// otherwise the behavior ends.
		if (CheckAttackTargetKilled())
		{
			if (_unit.unit.IsPlaying() && _state == State.Attack)
			{
				return;
			}
			ExecuteEnd();
			return;
		}
		if (_subBehavior != null && _subBehavior.IsRun())
		{
			_subBehavior.Run(dt);
		}
		// Rotating towers turn toward the target every frame, independent of the state.
		if (_unit.unit.GetUnitType == Unit.UnitType.Tower)
		{
			BuildingTowerUnit buildingTowerUnit = _unit.unit as BuildingTowerUnit;
			if (buildingTowerUnit.needRotate)
			{
				buildingTowerUnit.SetSwirling(buildingTowerUnit.GetTowerTargetOrientation(TargetPosition()));
			}
		}
		_deltaTime += dt;
		if (_attackRecordTimer > 0f)
		{
			_attackRecordTimer -= dt;
		}
		switch (_state)
		{
		case State.Move:
			// Flying units and non-auto attacks never time out here.
			if (_bAutoAttack && !_unit.unit.CanFly())
			{
				_moveTimer -= dt;
				if (_moveTimer <= 0f)
				{
					ExecuteEnd();
					break;
				}
			}
			// Flying units test against their chosen attack point. Only a building target moves
			// early to Ready; a unit target leaves Move only when the move stops.
			if (CanAttack(_unit.unit.CanFly()) && _buildingTarget != null)
			{
				GotoState(State.Ready);
			}
			else if (_subBehavior == null || !_subBehavior.IsRun())
			{
				BehaviorMove behaviorMove = _subBehavior as BehaviorMove;
				if (_buildingTarget != null && _subBehavior != null && behaviorMove != null && behaviorMove.bNotFindPath)
				{
					ExecuteEnd();
				}
				else if (_buildingTarget != null)
				{
					GotoState(State.Ready);
				}
				else
				{
					ExecuteEnd();
				}
			}
			break;
		case State.Attack:
			// Returns to Ready when the clip has stopped, when the interval has elapsed, or at
			// once for towers.
			if (!_unit.unit.IsPlaying() || _deltaTime >= _attackTime || _unit.unit.GetUnitType == Unit.UnitType.Tower)
			{
				GotoState(State.Ready);
			}
			break;
		case State.Ready:
			if (_deltaTime >= _attackTime)
			{
				// The timer resets before the state switch, so the next attack waits a full
				// interval from now.
				_deltaTime = 0f;
				GotoState(State.Attack);
				_lastTime = Level.Instance.levelTime;
			}
			break;
		}
	}

	/// <summary>
	/// A null target counts as not killed; only an unexpected type value yields true by default.
	/// </summary>
	private bool CheckAttackTargetKilled()
	{
		bool result = true;
		switch (_attackTargetType)
		{
		case AttackTargetType.Building:
			result = _buildingTarget != null && _buildingTarget.IsDestroyed();
			break;
		case AttackTargetType.Unit:
			result = _unitTarget != null && _unitTarget.IsDead();
			break;
		}
		return result;
	}

	/// <summary>
	/// Requires the target for the current type to be set. It uses Position, while GetTargetPos
	/// uses RootPostion for buildings.
	/// </summary>
	protected Vector3 TargetPosition()
	{
		Vector3 zero = Vector3.zero;
		switch (_attackTargetType)
		{
		case AttackTargetType.Building:
			zero = _buildingTarget.Position;
			break;
		case AttackTargetType.Unit:
			zero = _unitTarget.Position;
			break;
		}
		return zero;
	}

	protected Vector3 CaculateAttackPosition()
	{
		Vector3 zero = Vector3.zero;
		switch (_attackTargetType)
		{
		case AttackTargetType.Building:
			// Manually ordered ranged ground units use the hero-aware overload; every other
			// building case uses the generic edge-point method.
			if (!_bAutoAttack && _unit.unit.RangeAttack() && !_unit.unit.CanFly() && _buildingTarget != null)
			{
				return GetAttackPosByTarget(_attackRanger, _unit.unit, _buildingTarget);
			}
			return CaculateBuildingTargetAttackPosition(_attackRanger);
		case AttackTargetType.Unit:
			// Unit targets are chased straight to their current position.
			return _unitTarget.Position;
		default:
			return zero;
		}
	}

	/// <summary>
	/// Asks the navmesh for a ground or building point within range of targetPos, biased along the
	/// direction from the target toward the unit. If no path reaches it, it takes a poly from
	/// GetCanRangeAttackAndValidPoly at 0.707 of the range and picks a random point near the middle
	/// of that poly's intersection with the range circle.
	/// </summary>
	public static Vector3 GetAttackPosByTarget(float range, Unit unit, Vector3 targetPos)
	{
		Vector3 position = unit.Position;
		Vector3 mpos = position - targetPos;
		mpos.Normalize();
		int flags = Level.Instance.gameScene.GetFlagByName("ground") | Level.Instance.gameScene.GetFlagByName("building");
		Vector3 ret = targetPos;
		NavMesh navMesh = Level.Instance.gameScene.GetNavMesh();
		navMesh.FindValidFieldInRange(targetPos, range, !unit.RangeAttack(), flags, mpos, out ret);
		if (!unit.NavAgent.FindPath(position, ret, flags, -1f, 0))
		{
			NavPoly canRangeAttackAndValidPoly = unit.GetCanRangeAttackAndValidPoly(targetPos, 0.707f * range);
			if (canRangeAttackAndValidPoly != null)
			{
				Vector3 start;
				Vector3 end;
				if (canRangeAttackAndValidPoly.GetIntersectCircularField(targetPos, range, out start, out end))
				{
					// Half-spans are capped at 1. Example: start.x 2 and end.x 6 give a half-span
					// of 2, capped to 1, so x falls within ±1 of the midpoint.
					float num = Mathf.Min(1f, (end.x - start.x) * 0.5f);
					float num2 = Mathf.Min(1f, (start.z - end.z) * 0.5f);
					Vector3 vector = (start + end) * 0.5f;
					ret.x = Replays.Random.Range(vector.x - num, vector.x + num);
					ret.z = Replays.Random.Range(vector.z - num2, vector.z + num2);
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Non-heroes go to the generic method. Flying heroes land within 1 unit of the block center.
	/// Heroes tied to a wall or with a live targetPoly also go to the generic method. Others follow
	/// the static version, with range grown by half BlockSize and the fallback search centred on
	/// the nearest block-poly point.
	/// </summary>
	private Vector3 GetAttackPosByTarget(float range, Unit unit, BuildingBase target)
	{
		if (unit.GetUnitType != Unit.UnitType.Hero)
		{
			return CaculateBuildingTargetAttackPosition(range, target);
		}
		Vector3 zero = Vector3.zero;
		if (unit.CanFly())
		{
			Vector3 topLeft = target.GetBlockPoly().TopLeft;
			Vector3 bottomRight = target.GetBlockPoly().BottomRight;
			float num = Mathf.Min(1f, (bottomRight.x - topLeft.x) * 0.5f);
			float num2 = Mathf.Min(1f, (topLeft.z - bottomRight.z) * 0.5f);
			Vector3 vector = (topLeft + bottomRight) * 0.5f;
			zero.x = Replays.Random.Range(vector.x - num, vector.x + num);
			zero.z = Replays.Random.Range(vector.z - num2, vector.z + num2);
			return zero;
		}
		if ((!unit.CanFly() && !(target is BuildingWall) && unit.linkedWall != null) || (unit.targetPoly != null && !unit.targetPoly.IsDestroyed()))
		{
			return CaculateBuildingTargetAttackPosition(range, target);
		}
		Vector3 position = unit.Position;
		Vector3 position2 = target.Position;
		Vector3 mpos = position - position2;
		mpos.Normalize();
		range += target.BlockSize * 0.5f;
		int flags = Level.Instance.gameScene.GetFlagByName("ground") | Level.Instance.gameScene.GetFlagByName("building");
		Vector3 ret = zero;
		NavMesh navMesh = Level.Instance.gameScene.GetNavMesh();
		navMesh.FindValidFieldInRange(position2, range, !unit.RangeAttack(), flags, mpos, out ret);
		if (!unit.NavAgent.FindPath(position, ret, flags, -1f, 0))
		{
			NavPoly canRangeAttackAndValidPoly = unit.GetCanRangeAttackAndValidPoly(target.GetBlockPoly().GetNearestPoint(position2), 0.707f * range);
			if (canRangeAttackAndValidPoly != null)
			{
				Vector3 start;
				Vector3 end;
				if (canRangeAttackAndValidPoly.GetIntersectCircularField(position2, range, out start, out end))
				{
					float num2 = Mathf.Min(1f, (end.x - start.x) * 0.5f);
					float num3 = Mathf.Min(1f, (start.z - end.z) * 0.5f);
					Vector3 vector2 = (start + end) * 0.5f;
					ret.x = Replays.Random.Range(vector2.x - num2, vector2.x + num2);
					ret.z = Replays.Random.Range(vector2.z - num3, vector2.z + num3);
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Picks a point for attacking a building. Flying units land near the center, and ranged units
	/// already in reach stay put. Otherwise it finds a base point on the targetPoly, the wall, the
	/// building edge or the linked wall, slides it randomly along the edge tangent, and pulls it in
	/// for melee units blocked by a wall field.
	/// </summary>
	public Vector3 CaculateBuildingTargetAttackPosition(float range, BuildingBase target = null)
	{
		if (target == null)
		{
			target = _buildingTarget;
		}
		NavPoly blockPoly = target.GetBlockPoly();
		Vector3 position = _unit.Position;
		Vector3 zero = Vector3.zero;
		if (_unit.unit.CanFly())
		{
			Vector3 topLeft = target.GetBlockPoly().TopLeft;
			Vector3 bottomRight = target.GetBlockPoly().BottomRight;
			float num = Mathf.Min(1f, (bottomRight.x - topLeft.x) * 0.5f);
			float num2 = Mathf.Min(1f, (topLeft.z - bottomRight.z) * 0.5f);
			Vector3 vector = (topLeft + bottomRight) * 0.5f;
			zero.x = Replays.Random.Range(vector.x - num, vector.x + num);
			zero.z = Replays.Random.Range(vector.z - num2, vector.z + num2);
			return zero;
		}
		if (_unit.unit.RangeAttack() && IsInAttackRange(target.Position, position, range + target.BlockSize * 0.5f))
		{
			return position;
		}
		Vector3 vector2 = Vector3.zero;
		// This branch covers units with no linked wall and any unit targeting a wall; the else
		// branch sends linked units to their wall.
		if (_unit.unit.CanFly() || target is BuildingWall || _unit.unit.linkedWall == null)
		{
			// A live targetPoly wins: the point is random near the middle of the chord where it
			// meets the circle of range plus half BlockSize.
			if (_unit.unit.targetPoly != null && !_unit.unit.targetPoly.IsDestroyed())
			{
				blockPoly = _unit.unit.targetPoly;
				Vector3 start;
				Vector3 end;
				if (blockPoly.GetIntersectCircularField(target.Position, range + target.BlockSize * 0.5f, out start, out end))
				{
					float num3 = Mathf.Min(1f, (end.x - start.x) * 0.5f);
					float num4 = Mathf.Min(1f, (start.z - end.z) * 0.5f);
					Vector3 vector3 = (start + end) * 0.5f;
					zero.x = Replays.Random.Range(vector3.x - num3, vector3.x + num3);
					zero.z = Replays.Random.Range(vector3.z - num4, vector3.z + num4);
				}
				return zero;
			}
			if (_unit.unit.CanFly() && range <= 0f)
			{
				zero = blockPoly.Center;
			}
			else if (target is BuildingWall)
			{
				BuildingWall buildingWall = target as BuildingWall;
				// Crowded walls, or walls with no parallel neighbour edge, use the nearest
				// footprint point. Otherwise the unit uses the midpoint of the nearest free edge,
				// with vector2 along that edge so the jitter spreads units along it.
				if (buildingWall.NeighbourNum >= 3 || !buildingWall.HasParallelNeighbourEdge())
				{
					zero = buildingWall.GetBuildPoly().GetNearestPoint(position);
				}
				else
				{
					Vector3 st;
					Vector3 ed;
					if (buildingWall.GetNearestNoNeighbourEdge(position, out st, out ed))
					{
						vector2 = st - ed;
						vector2.Normalize();
						zero = (st + ed) * 0.5f;
					}
					else
					{
						zero = buildingWall.GetBuildPoly().GetNearestPoint(position);
					}
				}
			}
			else
			{
				// The edge point facing the unit, with vector2 set as the radial direction rotated
				// 90° about Y, which is tangent to the footprint.
				zero = blockPoly.GetEdgePoint(position);
				Vector3 vector4 = zero - blockPoly.Center;
				vector4.y = 0f;
				vector4.Normalize();
				vector2 = Quaternion.Euler(new Vector3(0f, 90f, 0f)) * vector4;
			}
		}
		else
		{
			// A unit linked to a wall attacks that wall instead: both target and blockPoly switch
			// to it for the rest of this method.
			zero = _unit.unit.linkedWallEdgePt;
			target = _unit.unit.linkedWall;
			blockPoly = target.GetBlockPoly();
			zero = blockPoly.GetEdgePoint(zero);
			Vector3 vector5 = zero - blockPoly.Center;
			vector5.y = 0f;
			vector5.Normalize();
			vector2 = Quaternion.Euler(new Vector3(0f, 90f, 0f)) * vector5;
		}
		// Example: BlockSize 4 gives a half of 2. The point shifts by -2 to 2 along the tangent
		// and, if then more than 2 from the center, is pulled back onto radius 2.
		float num5 = target.BlockSize * 0.5f;
		if (!vector2.Equals(Vector3.zero))
		{
			zero += vector2 * Replays.Random.Range(0f - num5, num5);
			if ((zero - blockPoly.Center).sqrMagnitude > num5 * num5)
			{
				zero = blockPoly.Center + (zero - blockPoly.Center).normalized * num5;
			}
		}
		NavMesh navMesh = Level.Instance.gameScene.GetNavMesh();
		// Melee units attacking a non-wall building stop where the line from the center crosses a
		// wall field.
		if (!_unit.unit.RangeAttack() && !(target is BuildingWall))
		{
			NavPoly polyRet;
			Vector3 interPointRet;
			if (navMesh.IntersectByBlockField(blockPoly.Center, zero, Level.Instance.gameScene.GetFlagByName("wall"), out polyRet, out interPointRet))
			{
				return interPointRet;
			}
		}
		return zero;
	}

	/// <summary>
	/// Skips range checks and the cooldown; has no effect without a unit target.
	/// </summary>
	public void ForceStartAttack()
	{
		if (_unitTarget != null)
		{
			GotoState(State.Ready);
		}
	}

	/// <summary>
	/// Leaves _attackTargetType unchanged; the attack starts on the next ExecuteBegin.
	/// </summary>
	public void SetForceAttackBuilding(BuildingBase target, Vector3 attackPos)
	{
		_buildingTarget = target;
		_targetPos = attackPos;
		_bForceAttackBuilding = true;
	}

	/// <summary>
	/// Stops any running move, places the unit at _targetPos and attacks immediately, with
	/// auto-attack off.
	/// </summary>
	protected void ForceStartAttackBuilding()
	{
		_deltaTime = 0f;
		_bForceAttackBuilding = false;
		if (_subBehavior != null && _subBehavior.IsRun())
		{
			_subBehavior.ExecuteEnd();
		}
		_bAutoAttack = false;
		_unit.unit.SetPositionImmediate(_targetPos);
		if (_buildingTarget != null)
		{
			GotoState(State.Attack);
		}
	}

	private void AddMoveOp()
	{
		if (_unit.unit.GetUnitType == Unit.UnitType.Soldier || _unit.unit.GetUnitType == Unit.UnitType.Hero)
		{
			if (!Level.Instance.IsReplay() && Level.Instance.gameScene.replay != null)
			{
				// Packs the building id into the high 16 bits and the low 16 bits of the unit id;
				// without a building the high bits are all ones. Example: building 3 and unit 7
				// give (3<<16)|7 = 196615.
				int ext = ((_buildingTarget != null) ? ((_buildingTarget.id << 16) | (_unit.unit.id & 0xFFFF)) : (-65536 | (_unit.unit.id & 0xFFFF)));
				Level.Instance.gameScene.replay.AddOp(new ReplayOp(OpType.MoveTo, _targetPos, Level.Instance.levelTime, ext));
			}
		}
	}

	/// <summary>
	/// Records ops only while recording, not during playback. Soldiers and heroes pack the building
	/// id, so they need a building target; towers pack the unit target's id.
	/// </summary>
	private void AddAttackOp()
	{
		if (!Level.Instance.IsReplay() && Level.Instance.gameScene.replay != null)
		{
			if (_unit.unit.GetUnitType == Unit.UnitType.Soldier || _unit.unit.GetUnitType == Unit.UnitType.Hero)
			{
				int ext = (_buildingTarget.id << 16) | (_unit.unit.id & 0xFFFF);
				Level.Instance.gameScene.replay.AddOp(new ReplayOp(OpType.AttackTarget, _unit.Position, Level.Instance.levelTime, ext));
			}
			else if (_unit.unit.GetUnitType == Unit.UnitType.Tower)
			{
				int ext2 = (_unitTarget.id << 16) | (_unit.unit.id & 0xFFFF);
				Level.Instance.gameScene.replay.AddOp(new ReplayOp(OpType.AttackTarget, _unit.Position, Level.Instance.levelTime, ext2));
			}
		}
	}

	/// <summary>
	/// Invisible units ignore every transition and keep their current state. NotSet and unknown
	/// values throw.
	/// </summary>
	protected virtual void GotoState(State st)
	{
		if (!_unit.unit.isVisiable)
		{
			return;
		}
		switch (st)
		{
		case State.Move:
		{
			// Reuses the unit's shared BehaviorMove as the sub-behavior and restarts the move
			// timeout.
			_moveTimer = k_moveTimer;
			BehaviorMove behaviorMove = _unit.unit.controller.GetBehavior(typeof(BehaviorMove)) as BehaviorMove;
			behaviorMove.SetTarget(_targetPos, false);
			_subBehavior = behaviorMove;
			_subBehavior.ExecuteBegin();
			break;
		}
		case State.Attack:
		{
			BuildingTowerUnit buildingTowerUnit = _unit.unit as BuildingTowerUnit;
			// Within the 2 s throttle, only heroes and towers other than Tower5 still record an
			// op.
			if (_attackRecordTimer <= 0f || _unit.unit.GetUnitType == Unit.UnitType.Hero || (buildingTowerUnit != null && buildingTowerUnit.GetTowerType != BuildingType.Tower5))
			{
				_bAttacking = true;
				_attackRecordTimer = 2f;
				AddAttackOp();
			}
			Vector3 rhs = GetTargetPos() - _unit.Position;
			// Damage is dealt from the sprite's animation events through AttackCallback, so hit
			// timing follows the clip's event frames, not this state change.
			_unit.unit.animatedSprite.animationEventDelegate = AttackCallback;
			_unit.unit.PlayClip(Unit.UnitAnimationState.Attack, rhs.normalized);
			if (_unit.unit.GetUnitType == Unit.UnitType.Hero)
			{
				HeroBase heroBase = _unit.unit as HeroBase;
				if (heroBase.HeroName == HeroName.Mage)
				{
					// About 80% of the time the sfx attack1 clip plays; otherwise vfx attack2
					// plays.
					if (UnityEngine.Random.value > 0.2f)
					{
						AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack1", AudioManager.AudioType.sfx, false, true);
					}
					else
					{
						AudioManager.Instance.PlayClip("vfx_" + _unit.unit.UnitName.ToLower() + "_attack2", AudioManager.AudioType.vfx, false, true);
					}
				}
			}
			else if (_unit.unit.GetUnitType == Unit.UnitType.Soldier)
			{
				Soldier soldier = _unit.unit as Soldier;
				if (soldier.soldierType == 2)
				{
					float levelTime = Level.Instance.levelTime;
					// Soldier type 2 sounds share one timestamp and play only after a random
					// 50–250 ms gap. The chance to play then falls with the number of dropped
					// soldiers: always below 10, 70% below 25, 40% below 40, and 20% otherwise.
					if ((levelTime - AudioManager.Instance._soundLastSniper) * 1000f > (float)UnityEngine.Random.Range(50, 250))
					{
						float num = 0f;
						int dropedSoldierNum = Level.Instance.AttackRole.Troops.GetDropedSoldierNum();
						if (dropedSoldierNum < 10)
						{
							num = 0f;
						}
						else if (dropedSoldierNum < 25)
						{
							num = 0.3f;
						}
						else if (dropedSoldierNum < 40)
						{
							num = 0.6f;
						}
						else
						{
							num = 0.8f;
						}
						if (UnityEngine.Random.value > num)
						{
							if (UnityEngine.Random.value > 0.2f)
							{
								AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack1");
							}
							else
							{
								AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack2");
							}
						}
						// The timestamp updates even when the crowd roll skips the sound.
						AudioManager.Instance._soundLastSniper = levelTime;
					}
				}
				else if (soldier.soldierType == 8 || soldier.soldierType == 6 || soldier.soldierType == 7)
				{
					if (UnityEngine.Random.value > 0.2f)
					{
						AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack1");
					}
					else
					{
						AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack2");
					}
				}
			}
			break;
		}
		case State.Idle:
		{
			Vector3 rhs2 = GetTargetPos() - _unit.Position;
			_unit.unit.PlayClip(Unit.UnitAnimationState.Idle, rhs2.normalized);
			break;
		}
		case State.Ready:
			// Clearing auto-attack means later moves never time out. Towers skip the Ready clip,
			// and any running move is stopped so the unit holds position.
			_bAutoAttack = false;
			if (_unit.unit.GetUnitType != Unit.UnitType.Tower)
			{
				Vector3 rhs = GetTargetPos() - _unit.Position;
				_unit.unit.PlayClip(Unit.UnitAnimationState.Ready, rhs.normalized);
			}
			if (_subBehavior != null && _subBehavior.IsRun())
			{
				_subBehavior.ExecuteEnd();
			}
			break;
		default:
			throw new ArgumentOutOfRangeException("st");
		}
		_state = st;
	}

	/// <summary>
	/// Building targets use RootPostion; this point sets facing and anchors the blast area in
	/// TakeDamageTarget.
	/// </summary>
	private Vector3 GetTargetPos()
	{
		Vector3 zero = Vector3.zero;
		switch (_attackTargetType)
		{
		case AttackTargetType.Building:
			zero = _buildingTarget.RootPostion;
			break;
		case AttackTargetType.Unit:
			zero = _unitTarget.Position;
			break;
		}
		return zero;
	}

	/// <summary>
	/// Each animation event raised while this delegate is assigned plays an attack sound and deals
	/// one hit.
	/// </summary>
	protected virtual void AttackCallback(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		if (this == null)
		{
			return;
		}
		if (_unit.unit.GetUnitType == Unit.UnitType.Hero)
		{
			HeroBase heroBase = _unit.unit as HeroBase;
			if (heroBase.HeroName == HeroName.Swordman)
			{
				// Swordman: 50% attack1, otherwise an even split between attack2 and attack3.
				if (UnityEngine.Random.value > 0.5f)
				{
					AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack1", AudioManager.AudioType.sfx, false, true);
				}
				else if (UnityEngine.Random.value > 0.5f)
				{
					AudioManager.Instance.PlayClip("vfx_" + _unit.unit.UnitName.ToLower() + "_attack2", AudioManager.AudioType.vfx, false, true);
				}
				else
				{
					AudioManager.Instance.PlayClip("vfx_" + _unit.unit.UnitName.ToLower() + "_attack3", AudioManager.AudioType.vfx, false, true);
				}
			}
			else if (UnityEngine.Random.value > 0.2f)
			{
				AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack1", AudioManager.AudioType.sfx, false, true);
			}
			else
			{
				AudioManager.Instance.PlayClip("vfx_" + _unit.unit.UnitName.ToLower() + "_attack2", AudioManager.AudioType.vfx, false, true);
			}
		}
		else if (_unit.unit.GetUnitType == Unit.UnitType.Soldier)
		{
			Soldier soldier = _unit.unit as Soldier;
			// These four soldier types each throttle through their own timestamp, selected by
			// casting soldierType to TroopName, and then apply the same crowd-based roll used in
			// GotoState.
			if (soldier.soldierType == 5 || soldier.soldierType == 1 || soldier.soldierType == 3 || soldier.soldierType == 4)
			{
				float levelTime = Level.Instance.levelTime;
				bool flag = false;
				switch ((TroopName)soldier.soldierType)
				{
				case TroopName.Footman:
					if ((levelTime - AudioManager.Instance._soundLastFootman) * 1000f > (float)UnityEngine.Random.Range(50, 250))
					{
						AudioManager.Instance._soundLastFootman = levelTime;
						flag = true;
					}
					break;
				case TroopName.Greed:
					if ((levelTime - AudioManager.Instance._soundLastGreed) * 1000f > (float)UnityEngine.Random.Range(50, 250))
					{
						AudioManager.Instance._soundLastGreed = levelTime;
						flag = true;
					}
					break;
				case TroopName.Golem:
					if ((levelTime - AudioManager.Instance._soundLastGolem) * 1000f > (float)UnityEngine.Random.Range(50, 250))
					{
						AudioManager.Instance._soundLastGolem = levelTime;
						flag = true;
					}
					break;
				case TroopName.Bomb:
					if ((levelTime - AudioManager.Instance._soundLastBomb) * 1000f > (float)UnityEngine.Random.Range(50, 250))
					{
						AudioManager.Instance._soundLastBomb = levelTime;
						flag = true;
					}
					break;
				}
				// flag is set only when the per-type gap has passed; that timestamp has already
				// been updated.
				if (flag)
				{
					float num = 0f;
					int dropedSoldierNum = Level.Instance.AttackRole.Troops.GetDropedSoldierNum();
					if (dropedSoldierNum < 10)
					{
						num = 0f;
					}
					else if (dropedSoldierNum < 25)
					{
						num = 0.3f;
					}
					else if (dropedSoldierNum < 40)
					{
						num = 0.6f;
					}
					else
					{
						num = 0.8f;
					}
					if (UnityEngine.Random.value > num)
					{
						if (UnityEngine.Random.value > 0.2f)
						{
							AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack1");
						}
						else
						{
							AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack2");
						}
					}
				}
			}
			else if (UnityEngine.Random.value > 0.2f)
			{
				AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack1");
			}
			else
			{
				AudioManager.Instance.PlayClip("sfx_" + _unit.unit.UnitName.ToLower() + "_attack2");
			}
		}
		TakeDamageTarget(_damagePerAttack);
	}

	protected virtual void TakeDamageTarget(float d_damagePerAttack)
	{
		switch (_attackTargetType)
		{
		case AttackTargetType.Building:
		{
			bool flag = false;
			if (_unit.unit.GetUnitType == Unit.UnitType.Soldier)
			{
				Soldier soldier = _unit.unit as Soldier;
				// Soldier type 5 explodes. It damages every building within 2 of a point 1 unit
				// from the target toward the unit, with BuildingType 11 taking 40× (damage 10
				// gives 400), and then kills itself.
				if (soldier.soldierType == 5)
				{
					flag = true;
				}
			}
			if (flag)
			{
				List<BuildingBase> list;
				Vector3 position = GetTargetPos() + (_unit.Position - GetTargetPos()).normalized;
				Level.Instance.GetTargetRole(_unit.unit.Role).GetBuildingsInArea(position, 2f, out list);
				if (list != null)
				{
					foreach (BuildingBase item in list)
					{
						if (item.BuildingType == 11)
						{
							item.TakeDamage(d_damagePerAttack * 40f, _unit.unit);
						}
						else
						{
							item.TakeDamage(d_damagePerAttack, _unit.unit);
						}
						item.PlayAttackEffect(_unit.unit);
					}
				}
				_unit.unit.PlayPreLoadFx(FxPool.PreLoadFxName.bomb_boom);
				CameraShakeManager.Instance.playShake(CameraShakeManager.ShakeLevel.medium, 0.2f, 2);
				if (UnityEngine.Random.value > 0.5f)
				{
					AudioManager.Instance.PlayClip("sfx_bomb_explosion1");
				}
				else
				{
					AudioManager.Instance.PlayClip("sfx_bomb_explosion2");
				}
				_unit.unit.Kill(true);
			}
			else
			{
				// A building matching the unit's favorite type takes damage multiplied by
				// FavoriteAdvantage.
				if (_buildingTarget.IsMatchFavorite((int)_unit.unit.FavoriteBuildingType))
				{
					_buildingTarget.TakeDamage(d_damagePerAttack * _unit.unit.FavoriteAdvantage, _unit.unit);
				}
				else
				{
					_buildingTarget.TakeDamage(d_damagePerAttack, _unit.unit);
				}
				_buildingTarget.PlayAttackEffect(_unit.unit);
			}
			break;
		}
		case AttackTargetType.Unit:
			// No damage is applied to unit targets here. An Aoe hit only refreshes the area list,
			// which needs SetUpdataAorTarget first, and shakes the camera when a Tower2 catches 5
			// or more units.
			if (_damageType == DamageType.Aoe)
			{
				_AorUnitTarget = _delUpdataAorTarget(_unitTarget);
				if (_unit.unit.GetUnitType == Unit.UnitType.Tower)
				{
					BuildingTowerUnit buildingTowerUnit = _unit.unit as BuildingTowerUnit;
					if (buildingTowerUnit.GetTowerType == BuildingType.Tower2 && _AorUnitTarget.Count >= 5)
					{
						CameraShakeManager.Instance.playShake(CameraShakeManager.ShakeLevel.weak, 0.3f, 3);
					}
				}
			}
			break;
		}
	}

	public void SetUpdataAorTarget(BehaviorAttack.UpdataAorTarget updataAro)
	{
		_delUpdataAorTarget = updataAro;
	}

	public DamageType GetDamageType => _damageType;
}
