/*
 * Turns a unit toward its building target and plays the construct clip, then ends as soon as the
 * target reports that no worker is processing. SetBuildingTarget must be called before
 * ExecuteBegin, because the facing direction is taken from the target's position.
 */
using UnityEngine;

internal class BehaviorBuilding : BehaviorBase
{
    protected float _buildRanger;
    protected ActorBase _buildingTarget;
    protected Vector3 _targetPos; 

    public BehaviorBuilding(UnitObj unit) : base(unit)
    {
    }

    public override void ExecuteBegin()
    {
        base.ExecuteBegin();
        GotoState();
    }

    public void SetBuildingTarget(ActorBase target)
    {
        _buildingTarget = target;
    }

    public override void Run(float dt)
    {
        base.Run(dt);
        // Any running sub-behavior is advanced first. The end check still runs every frame.
        if (_subBehavior != null && _subBehavior.IsRun()) {
            _subBehavior.Run(dt);
        }
        if ( !_buildingTarget.IsWorkerProcessing() ){
            ExecuteEnd();
        }
    }

    protected virtual void GotoState()
    {
        Vector3 targetDir = _buildingTarget.Position - _unit.Position;
        _unit.unit.PlayClip(Unit.UnitAnimationState.Construct, targetDir.normalized, 1f);
    }

    public ActorBase GetBuildingTarget
    {
        get { return _buildingTarget; }
    }
}
