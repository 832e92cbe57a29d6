/*
 * Ends as soon as any unit from a supplied list comes within range of an objective building. The
 * list is pulled fresh from the delegate every frame, so SetTargetListRange must be called before
 * the behavior runs.
 */
using UnityEngine;
using System.Collections.Generic;

internal class BehaviorWatch : BehaviorBase
{
    private UpdataAllTaget _delUpdataAllTaget;
    /// <summary>
    /// Called on every Run to supply the current candidates.
    /// </summary>
    public delegate List<Unit> UpdataAllTaget();
    private List<Unit> TargetList;
    private float _Range;
    private BuildingBase _Objective;

    public BehaviorWatch(UnitObj unit) : base(unit)
    { 

    }

    public void SetTargetListRange(float range, BuildingBase objective, UpdataAllTaget updataalltaget)
    {
        _Range = range;
        _Objective = objective;
        _delUpdataAllTaget = updataalltaget;
    } 
    
    public override void Run(float dt)
    {
        base.Run(dt);
        if (_run)
            if (WatchTargetRange())
            {
                ExecuteEnd();
            }
    }
    public override void ExecuteBegin()
    {
        base.ExecuteBegin();
    }

	public override void Clean()
	{
        base.Clean();
        // The delegate is dropped to release its references, so SetTargetListRange is needed again
        // before the next run.
        _delUpdataAllTaget = null;
	}

    private  bool WatchTargetRange()
    {
        TargetList = _delUpdataAllTaget();
        for (int i = 0; i < TargetList.Count; i++)
        {
            Vector3 objectivePos = _Objective.Position;
            // The squared comparison avoids a square root: a range of 5 gives 25, and a unit 4
            // away gives 16, which ends the watch.
            if ( ( TargetList[i].Position - objectivePos ).sqrMagnitude <= _Range* _Range )
            {
                return true;
            }
        }
        return false;
    }
}
