/*
 * Plays a unit's death. ExecuteBegin takes the controller's play-once behavior for the death clip,
 * starts the death effect and the fade, and hides the selection plate. Run drives that clip and
 * hides the unit once the clip finishes or 5 seconds pass, then sets the flag that IsAnimEnd
 * reports.
 */
using UnityEngine;

internal class BehaviorDeath : BehaviorBase
{
    private float runTime = 0;
    private bool animEnd = false;

	public BehaviorDeath(UnitObj unit) : base(unit)
	{
	}

	public override void ExecuteBegin()
	{
        BehaviorPlayAnimationOnce ani = _unit.unit.controller.GetBehavior(typeof(BehaviorPlayAnimationOnce)) as BehaviorPlayAnimationOnce;
        _subBehavior = ani;
        ani.setClip(Unit.UnitAnimationState.death, Unit.UnitOrientation._135);
        _unit.unit.PlayFx("DeathHero", 0, false, -1f, -1f, false, true);
        _unit.unit.SetFade(5);
        _unit.unit.ShowHideSelectedPlat(false);
        runTime = 0;
        _subBehavior.ExecuteBegin();
	}

	public override void Run(float dt)
	{
        runTime += dt;
		base.Run(dt);
        _subBehavior.Run(dt);
        // The 5 second cap hides the unit even if the clip still plays; for example, at runTime
        // 5.2 the unit is hidden anyway.
        if(runTime < 5 && _subBehavior != null && _subBehavior.IsRun()){
            return;
        }
        _unit.unit.SetVisiable(false, false);
        animEnd = true;
	}
    public bool IsAnimEnd()
    {
        return animEnd;
    }

	
}
