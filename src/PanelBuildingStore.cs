/*
 * Shows the buildings of one sort as store rows and starts construction when a row is picked.
 * RefreshItemsByData turns each building define into a reused ItemBuildingData row.
 * FillDataByItemData pushes the rows onto the grid buttons and wires their tip events, and each
 * row's delSelect points at OnBuild. OnBuild compares the player's building count with
 * BuildingFactory.LimitNum. Under the limit it stores the type in _willBoughtType and
 * DelOnBuildBought places the building and fires delOnBuild; at the limit it shows a red screen
 * message that names the unlocking main-building level when one is found.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;
using UnityEngine;

[AddComponentMenu("UI/Panels/PanelBuildingStore")]
class PanelBuildingStore : PanelGrid
{
    public delegate void DelOnBuild();
    /// <summary>
    /// Invoked with no arguments after DelOnBuildBought has asked the scene to place a building;
    /// when null, nothing is notified.
    /// </summary>
    public DelOnBuild delOnBuild;

    /// <summary>
    /// Row data reused across refreshes: entries are overwritten in place by index, appended when
    /// the list is too short and trimmed when it is too long.
    /// </summary>
    readonly List<ItemDataBase> _datas = new List<ItemDataBase>();
    /// <summary>
    /// Building defines for the sort in _buildingSort, reloaded only when the list is empty or the
    /// requested sort differs.
    /// </summary>
    readonly List<BuildingDefines> _buildingDefineList  = new List<BuildingDefines>();

    /// <summary>
    /// Sort of the last refresh; it starts at 0, but the empty-list check still forces the first
    /// load.
    /// </summary>
    private int _buildingSort = 0;
    private ViewStoreBuilding view;

    /// <summary>
    /// Type chosen in OnBuild and read by DelOnBuildBought, so OnBuild must set it before that
    /// call.
    /// </summary>
    int _willBoughtType;


    public PanelBuildingStore()
    {
    }

    /// <summary>
    /// Rebuilds the rows for buildingSort and can scroll to one type. Only jumpedType values above
    /// 0 trigger the jump, so the default -1 leaves the grid position alone.
    /// </summary>
    public void RefreshItemsByData(int buildingSort, int jumpedType = -1)
    {
        if (_buildingDefineList.Count == 0 || _buildingSort != buildingSort)
        {
            Level.Instance.PlayerRole.GetBuildingDefineListBySortType(buildingSort, _buildingDefineList);
        }
        _buildingSort = buildingSort;

        // i counts the rows actually written, so it falls behind the define index whenever a
        // Tower6 entry is skipped.
        int i = 0;
        foreach (BuildingDefines building in _buildingDefineList)
        {
            BuildingType buildingType = building.BuildingType;
            if (buildingType == BuildingType.Tower6)
            {
                //孤儿塔建筑因需求变更，暂时屏蔽。
                continue;
            }

            ItemBuildingData baseData;
            // Positions beyond the cached count get a new object; earlier positions reuse the
            // cached one, cast to ItemBuildingData.
            bool createFlag = (i >= _datas.Count);
            if (createFlag)
            {
                baseData = new ItemBuildingData();
            }
            else
            {
                baseData = _datas[i] as ItemBuildingData;
            }
            i++;

            baseData.icon = buildingType.ToString();

            baseData.buildingName = Localization.instance.Get(buildingType.ToString() + "_Name");
            baseData.buildingType = (int)buildingType;
            baseData.cost = building.BuildingCost;
            if (buildingType == BuildingType.WorkerShack)
            {
                // The WorkerShack price comes from WorkerManage instead of the define, so it can
                // change as more shacks are built.
                baseData.cost = WorkerManage.Instance.GetNextWorkerShackCost();
            }
            // Affordability is checked against the displayed cost, which for WorkerShack may
            // differ from the define's BuildingCost.
            baseData.bCanCost = Level.Instance.PlayerRole.ResourceManager.CanBuy(building.CostType, baseData.cost);
            baseData.costIcon = ResourceManager.GetCostTypeIcon(building.CostType);
            
            baseData.costTime = building.BuildingTime;
            baseData.buildingNum = Level.Instance.PlayerRole.GetBuildingNumber(baseData.buildingType);
            baseData.limitNum = BuildingFactory.LimitNum(baseData.buildingType, 0);
            // Selecting any row is handled by OnBuild.
            baseData.delSelect = OnBuild;

            baseData.details = Localization.instance.Get(buildingType.ToString() + "_Info");

            // Only new objects are appended; a reused one already sits in _datas at index i - 1.
            if (createFlag)
            {
                _datas.Add(baseData);
            }
        }

        // Drops rows left from a longer earlier list: with 5 cached rows and 3 written, i is 3 and
        // 2 rows are removed.
        if (_datas.Count > i)
        {
            _datas.RemoveRange(i, _datas.Count - i);
        }

        // Hands the finished list to the PanelGrid overload of the same name with false as its
        // second argument.
        RefreshItemsByData(_datas,false);

        if (jumpedType > 0)
        {
            // j indexes _buildingDefineList, including any Tower6 entry, and the first matching
            // type wins.
            for (int j = 0,builingCount = _buildingDefineList.Count;  j < builingCount; j++)
            {
                if (jumpedType == (int)_buildingDefineList[j].BuildingType)
                {
                    jumpToItemNow = j;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Pairs data i with button i and skips buttons that are not ItemBuildingButton; _buttons needs
    /// at least as many entries as datas.
    /// </summary>
    protected override void FillDataByItemData(List<ItemDataBase> datas)
    {
        for (int i = 0, count = datas.Count; i < count; i++)
        {
            ItemBuildingButton btn = _buttons[i] as ItemBuildingButton;
            if (btn == null) continue;

            ItemBuildingData data = datas[i] as ItemBuildingData;
            btn.FillData(data);

            RegiestTipEvent(btn, data.buildingType);
        }
    }

    /// <summary>
    /// Returns the button at the index of the first row whose buildingType matches. Returns null
    /// when there are no rows, no row matches, or that button is not an ItemBuildingButton.
    /// </summary>
    public ItemBuildingButton GetCurrentFocusBuildingBtn(int buildingType)
    {
        if (null == _datas || _datas.Count == 0)
        {
            return null;
        }
        for (int i = 0,count = _datas.Count; i < count ; i++)
        {
            ItemBuildingData data = _datas[i] as ItemBuildingData;
            if (data != null && data.buildingType == buildingType)
            {
                return _buttons[i] as ItemBuildingButton;
            }
        }
        return null;
    }

    /// <summary>
    /// Only GoldMine, ManaSource, GoldStorage, ManaStorage, Barracks, Camp, Shrine, Tower1, Tower4
    /// and WorkerShack get tip handling; every other type leaves the button untouched. Each of
    /// those types registers its own TipButtonType and creates an EventMenuItem if the button has
    /// none. The menu item is then pointed at the whole _buttons list and at the close and return
    /// buttons of the current ViewStoreBuilding.
    /// </summary>
    protected void RegiestTipEvent(ItemBuildingButton btn,int type)
    {
        BuildingType _type = (BuildingType)type;

        EventButton eBtn = null;
        switch (_type)
        {
            case BuildingType.Main:
                break;
            case BuildingType.ResearchCenter:
                break;
            case BuildingType.AllianceCenter:
                break;
            case BuildingType.GoldMine:
                eBtn = GetBtnComponent(btn);
                eBtn.RegiestTipEvent(TipButtonType.BtnGoldMine);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                // The view is looked up again on every registration and kept in the view field.
                view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                btn.EventMenuItem.EventItemClose = view.btnClose;
                btn.EventMenuItem.EventItemBack = view.btnReturn;
                break;
            case BuildingType.ManaSource:
                eBtn = GetBtnComponent(btn);
                eBtn.RegiestTipEvent(TipButtonType.BtnEnergy);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                btn.EventMenuItem.EventItemClose = view.btnClose;
                btn.EventMenuItem.EventItemBack = view.btnReturn;
                break;
            case BuildingType.GoldStorage:
                eBtn = GetBtnComponent(btn);
                eBtn.RegiestTipEvent(TipButtonType.BtnGoldStorage);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                btn.EventMenuItem.EventItemClose = view.btnClose;
                btn.EventMenuItem.EventItemBack = view.btnReturn;
                break;
            case BuildingType.ManaStorage:
                eBtn = GetBtnComponent(btn);
                eBtn.RegiestTipEvent(TipButtonType.BtnEnergyStorage);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                btn.EventMenuItem.EventItemClose = view.btnClose;
                btn.EventMenuItem.EventItemBack = view.btnReturn;
                break;
            case BuildingType.Barracks:
                eBtn = GetBtnComponent(btn);
                eBtn.RegiestTipEvent(TipButtonType.BtnBarracks);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                btn.EventMenuItem.EventItemClose = view.btnClose;
                btn.EventMenuItem.EventItemBack = view.btnReturn;
                break;
            case BuildingType.Camp:
                eBtn = GetBtnComponent(btn);
                eBtn.RegiestTipEvent(TipButtonType.BtnCamp);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                btn.EventMenuItem.EventItemClose = view.btnClose;
                btn.EventMenuItem.EventItemBack = view.btnReturn;
                break;
            case BuildingType.Shrine:
                eBtn = GetBtnComponent(btn);
                eBtn.RegiestTipEvent(TipButtonType.BtnShrine);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                btn.EventMenuItem.EventItemClose = view.btnClose;
                btn.EventMenuItem.EventItemBack = view.btnReturn;
                break;
            case BuildingType.Wall:
                break;
            case BuildingType.Tower1:
                eBtn = GetBtnComponent(btn);
                eBtn.RegiestTipEvent(TipButtonType.BtnTower1);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                btn.EventMenuItem.EventItemClose = view.btnClose;
                btn.EventMenuItem.EventItemBack = view.btnReturn;
                break;
            case BuildingType.Tower2:
                break;
            case BuildingType.Tower3:
                break;
            case BuildingType.Tower4:
                eBtn = GetBtnComponent(btn);
                eBtn.RegiestTipEvent(TipButtonType.BtnTower4);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                btn.EventMenuItem.EventItemClose = view.btnClose;
                btn.EventMenuItem.EventItemBack = view.btnReturn;
                break;
            case BuildingType.Tower5:
                break;
            case BuildingType.Tower6:
                break;
            case BuildingType.Tower7:
                break;
            case BuildingType.Trap:
                break;
            case BuildingType.HeavyTrap:
                break;
            case BuildingType.WorkerShack:
                eBtn = GetBtnComponent(btn);
                eBtn.RegiestTipEvent(TipButtonType.BtnWorker);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                view = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                btn.EventMenuItem.EventItemClose = view.btnClose;
                btn.EventMenuItem.EventItemBack = view.btnReturn;
                break;
            case BuildingType.LuckyHouse:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the button's EventButton, adding one on first use so later refreshes reuse the same
    /// component.
    /// </summary>
    protected EventButton GetBtnComponent(ItemBuildingButton btn)
    {
        EventButton eBtn = btn.GetComponent<EventButton>();
        if (eBtn == null)
        {
            eBtn = btn.gameObject.AddComponent<EventButton>();
        }
        return eBtn;
    }

    /// <summary>
    /// A ResearchCenter selection stops here after the quest arrow is hidden. For other types the
    /// count is compared with LimitNum(type, 0), and the build goes ahead at once when the count is
    /// below it.
    /// </summary>
    void OnBuild(int type)
    {
        QuestGotoHelp.HideArrow();
        bool isSpecialBuilding = (type == (int)BuildingType.ResearchCenter);
        if (isSpecialBuilding)
        {
            return;
        }

        int currentNum = Level.Instance.PlayerRole.GetBuildingNumber(type);
        int buildingLimit = BuildingFactory.LimitNum(type, 0);

        if (currentNum <  buildingLimit)
        {
            _willBoughtType = type;
            BuildingDefines building = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((BuildingType)type);
            DelOnBuildBought();
        }
        else
        {
            // Without a main building no unlocking level can be named, so only the generic limit
            // message is shown.
            bool isMainBuildingNull = (Level.Instance.PlayerRole.BuildingMain == null);
            if (isMainBuildingNull)
            {
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
                        Localization.instance.Get("MESSAGE_BULIDING_LIMIT_REACHED"), LeTextAnimatorManager.Red);

                return;
            }

            int mainLevel = Level.Instance.PlayerRole.BuildingMain.BuildingLevel;
            int mainMaxLevel = Level.Instance.PlayerRole.BuildingMain.LevelMax;
            // The limit at the main building's top level decides whether any upgrade would allow
            // another copy.
            int mainMaxBulidingLimit = BuildingFactory.LimitNum(type, mainMaxLevel);
            if (currentNum < mainMaxBulidingLimit)
            {
                // Scans upward from the next main level for the first level whose limit exceeds
                // the current count. Example: 2 built, main level 3, limit 2 at level 4 and 3 at
                // level 5; level 4 fails, level 5 ends the loop, and 5 replaces &l& in the
                // message.
                int canUpdateToMainLevel = mainLevel + 1;
                while (canUpdateToMainLevel <= mainMaxLevel)
                {
                    buildingLimit = BuildingFactory.LimitNum(type, canUpdateToMainLevel);
                    if (currentNum < buildingLimit)
                    {
                        break;
                    }
                    canUpdateToMainLevel++;
                }

                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
                        UtilityEx.TranTextBySymbol(Localization.instance.Get("MESSAGE_UPGRADE_TO_BUILD_MORE"), "&l&", canUpdateToMainLevel.ToString()),
                        LeTextAnimatorManager.Red);
            }
            else
            {
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
                        Localization.instance.Get("MESSAGE_BULIDING_LIMIT_REACHED"), LeTextAnimatorManager.Red);
            }
        }
    }

    /// <summary>
    /// Uses the fixed position from EventState when position control is on and otherwise lets the
    /// scene choose; delOnBuild runs afterwards in both cases.
    /// </summary>
    void DelOnBuildBought()
    {
        if (!EventState.Instance.GetIsControlBuildingCreatPos)
        {
            Level.Instance.gameScene.BuildABuilding(_willBoughtType);
        }
        else
        {
            Level.Instance.gameScene.BuildABuildingUnsafe(_willBoughtType, EventState.Instance.GetBuildingCreatPos);
        }
        if (delOnBuild != null)
        {
            delOnBuild();
        }
    }
}
