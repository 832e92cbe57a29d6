/*
 * Plays one clip once in a given orientation and ends when the animation stops or another state
 * replaces it. SetNextCommand can queue a controller command that ExecuteEnd issues at that
 * moment, so a unit can finish an animation and then go on to a building or a point.
 */
using UnityEngine;


internal class BehaviorPlayAnimationOnce : BehaviorBase
{
	private Unit.UnitAnimationState animState;
	private Unit.UnitOrientation _orientation;

    private BuildingBase nextDestBuilding;
    private Vector3 nextDestPoint;
    private ControllerBase controller;

    private int nextCommand = -1;

	public BehaviorPlayAnimationOnce(UnitObj unit) : base(unit)
	{
	}

	/// <summary>
	/// This overload keeps the unit's facing as it is when setClip is called.
	/// </summary>
	public void setClip(Unit.UnitAnimationState state)
	{
		animState = state;
		_orientation = _unit.unit.GetOrientation();
	}
	public void setClip(Unit.UnitAnimationState state, Unit.UnitOrientation orientation)
	{
		animState = state;
		_orientation = orientation;
	}

    public void SetNextCommand(ControllerBase controller, int nextCommand, BuildingBase nextDestBuilding, Vector3 nextDestPoint)
    {
        this.nextCommand = nextCommand;
        this.nextDestBuilding = nextDestBuilding;
        this.nextDestPoint = nextDestPoint;
        this.controller = controller;
    }
    

	public override void ExecuteBegin()
	{
        base.ExecuteBegin();

		_unit.unit.PlayClip(animState, _orientation, 1f, (int)AnimationManager.LoopParam.STEP);
	}
    public override void ExecuteEnd()
    {
        base.ExecuteEnd();
        // Only positive command ids are sent; -1 means nothing is queued. The reset afterwards
        // makes each queued command fire only once.
        if (controller != null && nextCommand > 0)
		{
            // For a hero, the destination is written into the current command parameters before
            // Command, so the new command reads it.
            if (controller is ControllerHero)
            {
                (controller as ControllerHero).getCurrentCommandParam().destBuilding = nextDestBuilding;
                (controller as ControllerHero).getCurrentCommandParam().destPoint = nextDestPoint;
            }
            controller.Command(nextCommand);
		}
        nextCommand = -1;
    }

	public override void Run(float dt)
	{
        base.Run(dt);
		// The behavior also ends when something else changes the unit's animation state, for
		// example a new Walk clip.
		if(!AnimationManager.Instance.IsPlaying(_unit.unit) || _unit.unit.GetAnimationState() != animState)
		{
			ExecuteEnd();
		}
	}
}
