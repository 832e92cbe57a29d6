/*
 * Unit for an ambient villager. Its controller is created already patrolling, it shows its shadow
 * on Init, and it uses a fixed size adjustment of 1.2 with the "Villager" resource. SetSelTarget
 * stores an actor that SelTarget reads back.
 */
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.Type;

class Villager : Unit
{
    ControllerVillager _controllerVillager;
    ActorBase _selTarget;

    public Villager(Role role, Vector3 pos, int row, int col, UnitType unitType, bool visialbe = false)
        : base(role, pos, row, col, unitType, visialbe)
    { 
        
    }

    protected override void CreateController()
    {
        // Patrol is commanded as soon as the controller is created.
        _controller = _controllerVillager = new ControllerVillager(_unitObj);
        _controllerVillager.Command(ControllerState.CMD.Patrol);
    }
    public override void Init(int type)
    {
        base.Init(type);
        ShowHideShadow(true);
    }

    public ControllerVillager villagerController
    {
        get { return _controllerVillager; }
    }

    protected override string UnitResourceName
    {
        get { return "Villager"; }
    }

    public void SetSelTarget(ActorBase target)
    {
        _selTarget = target;
    }

    public ActorBase SelTarget
    {
        get { return _selTarget; }
    }

    public override float SizeAdjust
    {
        get { return 1.2f; }
    }
}
