using System.Collections.Generic;

/// <summary>
/// Hands the player's workers out to building sites. A site (a building being built or upgraded,
/// an obstacle being removed) asks for a worker every frame through SendWorker; with no free
/// worker it waits in a queue that StartBuilding serves when a worker comes free.
/// </summary>
class WorkerManage
{
    private static WorkerManage _instance;
    public static WorkerManage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WorkerManage();
            }
            return _instance;
        }
    }

    private readonly List<Worker> _workers = new List<Worker>();
    private readonly List<ActorBase> _waitingSites = new List<ActorBase>();
    private ActorBase _speedSite;
    private ResourceManager.DelOnBought _delOnWorkerFree;

    private WorkerManage()
    {
    }

    public int GetWorkerTotal
    {
        get { return _workers.Count; }
    }

    public int GetLeisureWorker
    {
        get { return _workers.FindAll(tmp => !tmp.IsBusy).Count; }
    }

    public bool IsHaveLeisureWorker
    {
        get { return GetLeisureWorker > 0; }
    }

    /// <summary>
    /// True while a site still waits for a worker.
    /// </summary>
    public bool HasWorkNotProcess
    {
        get
        {
            _waitingSites.RemoveAll(site => !site.IsWorkerProcessing() || GetWorkerOf(site) != null);
            return _waitingSites.Count > 0;
        }
    }

    /// <summary>
    /// A shack houses one worker: a second one from the same shack (its level applied again) is not taken.
    /// </summary>
    public void AddWorker(Worker worker)
    {
        if (_workers.Exists(tmp => tmp.WorkerShack == worker.WorkerShack))
        {
            return;
        }
        _workers.Add(worker);
        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeWorker));
        if (HasWorkNotProcess)
        {
            StartBuilding();
        }
    }

    /// <summary>
    /// Called every frame by a site that is being worked on; only a site without a worker gets one.
    /// </summary>
    public void SendWorker(ActorBase site)
    {
        if (site == null || GetWorkerOf(site) != null)
        {
            return;
        }
        Worker worker = _workers.Find(tmp => !tmp.IsBusy);
        if (worker == null)
        {
            if (!_waitingSites.Contains(site))
            {
                _waitingSites.Add(site);
            }
            return;
        }
        _waitingSites.Remove(site);
        worker.workerController.SetBuildingBase(site);
    }

    /// <summary>
    /// A moved building sends its worker to a new spot on it.
    /// </summary>
    public void BuildingDrag(BuildingBase building)
    {
        Worker worker = GetWorkerOf(building);
        if (worker != null)
        {
            worker.workerController.BuildingDrag();
        }
    }

    /// <summary>
    /// Gives the waiting sites the free workers, first come first served.
    /// </summary>
    public void StartBuilding()
    {
        if (!HasWorkNotProcess)
        {
            return;
        }
        List<ActorBase> sites = new List<ActorBase>(_waitingSites);
        foreach (ActorBase site in sites)
        {
            if (!IsHaveLeisureWorker)
            {
                break;
            }
            SendWorker(site);
        }
    }

    /// <summary>
    /// A worker has finished its site and is on its way home.
    /// </summary>
    public void WorkerLeisure()
    {
        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeWorker));
    }

    /// <summary>
    /// No worker is free: offers to finish, for crystals, the site that ends first. When that is
    /// paid the worker is free and del (the action that needed a worker) runs.
    /// </summary>
    public void WorkerLackPopWindow(ResourceManager.DelOnBought del)
    {
        _speedSite = null;
        foreach (Worker worker in _workers)
        {
            ActorBase site = worker.workerController.GetBuildingTarget;
            if (site != null && site.IsWorkerProcessing() &&
                (_speedSite == null || site.WorkerProcessLeftTime < _speedSite.WorkerProcessLeftTime))
            {
                _speedSite = site;
            }
        }
        if (_speedSite == null)
        {
            return;
        }
        _delOnWorkerFree = del;
        int crystals = ResourceManager.NeedCostCrystal2Speed(_speedSite.WorkerProcessLeftTime);
        MessageBoxManager.Instance.OpenMessageBoxCost(Localization.instance.Get("NO_FREE_WORKER"),
            UtilityEx.TranTextBySymbol(Localization.instance.Get("FINISH_WORK_TO_FREE_WORKER"), "&n&", crystals + ""),
            crystals + "", "Crystal", OnSpeedWorker, crystals, RefreshSpeedWorkerMsg);
    }

    private void OnSpeedWorker(int crystals)
    {
        if (_speedSite == null || !_speedSite.IsWorkerProcessing())
        {
            return;
        }
        // The price is taken again, as the site has gone on while the box was open.
        crystals = ResourceManager.NeedCostCrystal2Speed(_speedSite.WorkerProcessLeftTime);
        if (_speedSite.WorkerSpeedProcess(_speedSite.WorkerProcessLeftTime, crystals) && _delOnWorkerFree != null)
        {
            _delOnWorkerFree();
        }
        _delOnWorkerFree = null;
        _speedSite = null;
    }

    private void RefreshSpeedWorkerMsg(MessageBoxCost messageBox)
    {
        if (_speedSite == null)
        {
            return;
        }
        int crystals = ResourceManager.NeedCostCrystal2Speed(_speedSite.WorkerProcessLeftTime);
        messageBox.Refresh(Localization.instance.Get("NO_FREE_WORKER"),
            UtilityEx.TranTextBySymbol(Localization.instance.Get("FINISH_WORK_TO_FREE_WORKER"), "&n&", crystals + ""),
            crystals + "");
    }

    /// <summary>
    /// The worker shack row of the next worker holds its crystal price: the n-th worker costs the
    /// row of level n, the last row beyond the table.
    /// </summary>
    public int GetNextWorkerShackCost()
    {
        var properties = CharacterDefineData.Instance.Manager.WorkerShackPropertyData;
        var property = properties.GetPropertyByKeyName(GetWorkerTotal + 1);
        if (property == null && properties.WorkerShackPropertyList.Count > 0)
        {
            property = properties.WorkerShackPropertyList[properties.WorkerShackPropertyList.Count - 1];
        }
        return property == null ? 0 : property.UpgradingCostCrystal;
    }

    /// <summary>
    /// On leaving a scene: the workers are destroyed with it.
    /// </summary>
    public void Clean()
    {
        _workers.Clear();
        _waitingSites.Clear();
        _speedSite = null;
        _delOnWorkerFree = null;
    }

    private Worker GetWorkerOf(ActorBase site)
    {
        return _workers.Find(tmp => tmp.IsBusy && tmp.workerController.GetBuildingTarget == site);
    }
}
