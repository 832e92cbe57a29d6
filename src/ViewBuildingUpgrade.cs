/*
 * Shows what upgrading one building costs and brings, and carries the upgrade out. OpenView keeps
 * the building and opens the view, whose RefreshView reads the next level, attributes, cost and
 * time. The button runs OnUpgrade, which checks again, goes through the worker popup when no
 * worker is idle, pays, and in OnPaid upgrades the building and returns to the main interface.
 */
using AutoGenerate.Type;
using UnityEngine;

/// <summary>
/// Asks whether to upgrade a building: its next level, what each attribute gains, the cost and
/// the time. Upgrading needs the main building at UpgradeRequireMainLevel and an idle worker; the
/// cost is paid (missing resources may be bought) and the building starts its upgrade.
/// </summary>
[AddComponentMenu("UI/Views/ViewBuildingUpgrade")]
class ViewBuildingUpgrade : ViewBase
{
    public UILabel title;
    public UILabel nextLevel;
    public PanelAttributeChangeList attributeChangeList;
    public ItemBuildingAnim buildingAnim;
    public UILabel cost;
    public UISprite costIcon;
    public UILabel upgradeTime;
    public UILabel requirement;
    public ItemButton btnUpgrade;

    private BuildingBase _building;

    protected override void Init()
    {
        base.Init();
        btnUpgrade.SetBtnCallback(0, OnUpgrade);
    }

    public void OpenView(BuildingBase building)
    {
        // Set before ActiveAnim, which calls RefreshView at once.
        _building = building;
        ActiveAnim();
    }

    private int Cost
    {
        // Any CostType other than Gold reads the mana cost.
        get { return _building.CostType == CostType.Gold ? _building.UpgradingCostGold : _building.UpgradingCostMana; }
    }

    public override void RefreshView()
    {
        base.RefreshView();
        if (_building == null)
        {
            return;
        }
        title.text = _building.BuildingName;
        // Shows the level after the upgrade: a level 3 building shows level 4.
        nextLevel.text = Localization.instance.Get("INFO_LEVEL") + " " + (_building.BuildingLevel + 1);
        attributeChangeList.RefreshItemsByData(_building);
        buildingAnim.RefreshData(_building.BuildingType, _building.BuildingLevel + 1);
        cost.text = Cost.ToString();
        // Red marks a cost the player can't pay now; the button's state below does not depend on
        // the cost.
        cost.color = Level.Instance.PlayerRole.ResourceManager.CanBuy(_building.CostType, Cost) ? Color.white : Color.red;
        costIcon.spriteName = _building.CostType == CostType.Gold ? "Gold" : "Energy";
        upgradeTime.text = TimerManager.SecondFormatToString(_building.UpgradingTime);

        bool mainLevelOk = MainLevelReached();
        requirement.gameObject.SetActive(!mainLevelOk);
        // Filled even while hidden; &b& becomes the required main level.
        requirement.text = UtilityEx.TranTextBySymbol(Localization.instance.Get("UPGRADE_REQUIRE_MAIN_LEVEL"), "&b&", _building.UpgradeRequireMainLevel.ToString());
        btnUpgrade.SetClickEnable(mainLevelOk && _building.CanUpgrade());
    }

    private bool MainLevelReached()
    {
        return Level.Instance.PlayerRole.GetHeightestBuildingLevel((int)BuildingType.Main) >= _building.UpgradeRequireMainLevel;
    }

    private void OnUpgrade(int idx)
    {
        // Checked again, since the building or the main level may have changed after the last
        // refresh.
        if (_building == null || !_building.CanUpgrade() || !MainLevelReached())
        {
            return;
        }
        if (WorkerManage.Instance.IsHaveLeisureWorker)
        {
            PayAndUpgrade();
        }
        else
        {
            // The popup gets PayAndUpgrade as its callback.
            WorkerManage.Instance.WorkerLackPopWindow(PayAndUpgrade);
        }
    }

    private void PayAndUpgrade()
    {
        // OnPaid is passed as the callback, so the building is upgraded only through it.
        Level.Instance.PlayerRole.ResourceManager.Cost(_building.CostType, Cost, true, OnPaid);
    }

    private void OnPaid()
    {
        _building.UpgradeLevelUnsafe();
        UIManager.Instance.GotoView(typeof(ViewInterface), false);
    }
}
