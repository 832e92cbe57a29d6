using UnityEngine;
using AutoGenerate.Type;

/// <summary>
/// A builder from a worker shack. It walks to a building site, works there and goes home; its
/// busy flag is what WorkerManage counts. Workers have no research level: level 0 means the
/// first row of the worker table.
/// </summary>
class Worker : Soldier
{
    ControllerWorker _controllerWorker;
    bool _isBusy;
    BuildingWorkerShack _workerShack;

    public Worker(Role role, Vector3 pos, int row, int col, int soldierType, int level = 0)
        : base(role, pos, row, col, soldierType, level, UnitType.Worker)
    {
    }

    protected override void CreateController()
    {
        InitSoldierProperty();
        _controller = _controllerWorker = new ControllerWorker(_unitObj);
    }

    protected override void InitSoldierProperty()
    {
        if (_level == 0)
        {
            _level = 1;
        }
        base.InitSoldierProperty();
    }

    protected override int HpMax { get { return CharacterDefineData.Instance.Manager.TroopWorkerPropertyData.GetPropertyByKeyName(soldierLevel).Life; } }
    protected override int DamagePerAttack { get { return 0; } }
    protected override float AttackPerSecond { get { return 0; } }

    public ControllerWorker workerController
    {
        get { return _controllerWorker; }
    }

    public bool IsBusy
    {
        get { return _isBusy; }
    }

    public void SetWorkerStateBusy()
    {
        _isBusy = true;
        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeWorker));
    }

    public void SetWorkerStateLeisure()
    {
        _isBusy = false;
        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeWorker));
    }

    public BuildingWorkerShack WorkerShack
    {
        get { return _workerShack; }
    }

    public void SetWorkerShack(BuildingWorkerShack workerShack)
    {
        _workerShack = workerShack;
        _controllerWorker.SetWorkerShack(workerShack);
    }
}
