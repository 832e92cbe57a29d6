/*
 * Plays Idle facing _135, then on the first Run moves the unit to destPoint and ends. destPoint
 * must be set beforehand, or the unit lands at the origin.
 */
using UnityEngine;

internal class BehaviorTeleport : BehaviorBase
{
    private float _idleTimer;
    public Vector3 destPoint = Vector3.zero;

    public BehaviorTeleport(UnitObj unit) : base(unit)
    {
    }

    public override void ExecuteBegin()
    {
        base.ExecuteBegin();
        _unit.unit.PlayClip(Unit.UnitAnimationState.Idle, Unit.UnitOrientation._135, 1f, (int)AnimationManager.LoopParam.STEP);
    }
    public void SetTimer(float times)
    {
        _idleTimer = times;
    }
    public override void Run(float dt)
    {
        _unit.Position = destPoint;
        ExecuteEnd();
    }
    public override void ExecuteEnd()
    {
        base.ExecuteEnd();
    }
}
