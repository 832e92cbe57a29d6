using UnityEngine;

/// <summary>
/// Shows equipment the player has won and lets them keep it (into the bag) or sell it at once.
/// Opened for the equipment waiting from an attack, from a defence, or as the gamble: pay
/// ItemInventoryGambleBtn.GambleCost gold for an equipment drawn at random. A won piece first
/// spins through random icons, then shows its name and properties. When one piece is dealt with,
/// the next one waiting from the same source follows; the view closes when none is left.
/// </summary>
[AddComponentMenu("UI/Views/ViewGamble")]
class ViewGamble : ViewBase
{
    public enum OpenType
    {
        Open4Gamble,
        Open4AttackEquip,
        Open4DefenceEquip,
    }

    public UILabel title;
    public ItemInventoryGambleBtn gambleBtn;
    public ItemButton btnPutToBag;
    public ItemButton btnSell;

    private OpenType _openType;
    private EquipmentInfo _equipment;
    private bool _waitGamble;
    private bool _eventLock;

    protected override void Init()
    {
        base.Init();
        btnPutToBag.SetBtnCallback((int)InventoryManager.PendingEquipmentOperation.PutToBag, OnOperation);
        btnSell.SetBtnCallback((int)InventoryManager.PendingEquipmentOperation.Sell, OnOperation);
    }

    /// <summary>
    /// equipment is the piece to show; null shows the first piece waiting from the source the
    /// open type names.
    /// </summary>
    public void OpenView(EquipmentInfo equipment, OpenType openType)
    {
        _openType = openType;
        _equipment = equipment;
        _waitGamble = false;
        _eventLock = false;
        ActiveAnim();
    }

    private InventoryManager.InventorySourceType Source
    {
        get
        {
            // Gambled equipment is handed out by the server like the equipment won in an attack.
            return _openType == OpenType.Open4DefenceEquip
                       ? InventoryManager.InventorySourceType.Defence
                       : InventoryManager.InventorySourceType.Attack;
        }
    }

    public override void RefreshView()
    {
        base.RefreshView();
        InventoryManager inventory = Level.Instance.PlayerRole.InvetoryManager;
        if (_equipment == null && _openType != OpenType.Open4Gamble)
        {
            _equipment = inventory.GetPendingEquipmentByType(Source);
        }
        title.text = Localization.instance.Get(_openType == OpenType.Open4Gamble ? "GAMBLE_TITLE" : "GET_EQUIPMENT");
        if (_equipment != null)
        {
            ShowEquipment();
        }
        else if (_openType == OpenType.Open4Gamble)
        {
            gambleBtn.OpenAsGamble(null);
            gambleBtn.equipButton.SetBtnCallback(0, OnGamble);
            gambleBtn.equipButton.SetClickEnable(!_waitGamble);
            SetOperationButtons(false);
        }
        else
        {
            CloseView(0);
        }
    }

    private void ShowEquipment()
    {
        SetOperationButtons(false);
        gambleBtn.StartGambleAnimation(_equipment, OnGambleAnimationFinish);
    }

    private void OnGambleAnimationFinish(UITweener tween)
    {
        if (_equipment == null)
        {
            return;
        }
        gambleBtn.FillData(new ItemInventoryGambleBtnData { equipmentInfo = _equipment });
        SetOperationButtons(true);
    }

    private void SetOperationButtons(bool show)
    {
        btnPutToBag.gameObject.SetActive(show);
        btnSell.gameObject.SetActive(show);
        if (show)
        {
            // The bag takes the piece only while it has room; selling is refused in a tutorial.
            btnPutToBag.SetClickEnable(!Level.Instance.PlayerRole.InvetoryManager.IsStoreFull());
            btnSell.SetClickEnable(!_eventLock);
        }
    }

    private void OnGamble(int idx)
    {
        if (_waitGamble)
        {
            return;
        }
        Level.Instance.PlayerRole.ResourceManager.GoldCost(ItemInventoryGambleBtn.GambleCost, true, OnGambleBought);
    }

    /// <summary>
    /// The gold is paid: the server is asked for an equipment drawn from the equipment table's rows
    /// (as the drops draw), which comes back as equipment waiting in the attack list.
    /// </summary>
    private void OnGambleBought()
    {
        var rows = CharacterDefineData.Instance.Manager.EquipPropertyData.EquipPropertyList;
        int equipName = (int)rows[Random.Range(0, rows.Count)].EquipName;
        _waitGamble = true;
        gambleBtn.equipButton.SetClickEnable(false);
        Level.Instance.PlayerRole.InvetoryManager.SendAddEquipmentByNameToServer(equipName, InventoryManager.CreateEquipmentByNameReason.PVE);
    }

    protected override void OnUpdate()
    {
        if (_waitGamble && _equipment == null)
        {
            EquipmentInfo won = Level.Instance.PlayerRole.InvetoryManager.GetPendingEquipmentByType(Source);
            if (won != null)
            {
                _waitGamble = false;
                _equipment = won;
                ShowEquipment();
            }
        }
    }

    private void OnOperation(int operation)
    {
        if (_equipment == null)
        {
            return;
        }
        InventoryManager inventory = Level.Instance.PlayerRole.InvetoryManager;
        inventory.OperationToPendingEquipmentByIdx((InventoryManager.PendingEquipmentOperation)operation, _equipment.EquipId);
        _equipment = null;
        if (_openType == OpenType.Open4Gamble || inventory.HasPendingEquipmentByType(Source))
        {
            RefreshView();
        }
        else
        {
            CloseView(0);
        }
    }

    /// <summary>
    /// Opened from a battle's report, the view closes to home, as the report's Continue goes home
    /// when nothing waits; the battle's own interface has no way home once the battle is over.
    /// </summary>
    protected override void CloseView(int idx)
    {
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Attack)
        {
            EventButtonManage.Instance.ClearList();
            Level.OnBackHome();
            return;
        }
        base.CloseView(idx);
    }

    /// <summary>
    /// During the tutorial only keeping the piece is allowed: selling and closing are locked.
    /// </summary>
    public void EventLockBtn()
    {
        _eventLock = true;
        btnSell.SetClickEnable(false);
        if (btnClose != null)
        {
            btnClose.SetClickEnable(false);
        }
    }
}
