/*
 * Base for all unit behaviors. ExecuteBegin marks the behavior as running and drops any
 * sub-behavior, and Run is the per-frame hook. ExecuteEnd clears the running flag that owners poll
 * through IsRun.
 */
using UnityEngine;

// 行为树
class BehaviorBase
{
    protected UnitObj _unit;
    protected bool _run;
    protected BehaviorBase _subBehavior;

    public BehaviorBase(UnitObj unit)
    {
        _unit = unit;
    }

    public virtual void ExecuteBegin()
    {
        _run = true;
        _subBehavior = null;
    }

    /// <summary>
    /// A dead unit keeps its current clip. A living soldier goes back to a looping Ready pose.
    /// </summary>
    public virtual void ExecuteEnd()
    {
        _run = false;
        if (_unit.unit.IsDead())
        {
            return;
        }

		if(_unit.unit is Soldier ){
			_unit.unit.PlayClip (Unit.UnitAnimationState.Ready, _unit.unit.GetOrientation (), 1f,(int)AnimationManager.LoopParam.STEP);
		}
    }

	public virtual void Clean()
	{
	}

    public virtual void Run(float dt)
    {
    }
    public bool IsRun()
    {
        return _run;
    }
}
