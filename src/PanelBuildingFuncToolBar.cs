/*
 * Builds and runs the action button bar for the actor selected in the scene.
 * RefreshItemsByData(actor) stores the selection as actor, building and sundry. It then builds a
 * list of ItemFuncToolData entries from the game mode, the building level, the repair or upgrade
 * state and the building type, and hands that list to the list overload. FillDataByItemData binds
 * each button so that a click calls OnShowBuildingFunc with the entry's type, and it sets the
 * button's tutorial state. OnShowBuildingFunc casts the int back to FuncType and opens a view,
 * spends resources or opens a confirmation box. The callbacks of those boxes act on the stored
 * selection fields, so those fields must still describe the actor the buttons were built for.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Type;
using UnityEngine;

/// <summary>
///     type1.0(建筑基础功能条)
/// </summary>
[AddComponentMenu("UI/Panels/PanelBuildingFuncToolBar")]
internal class PanelBuildingFuncToolBar : PanelGrid
{
    /// <summary>
    /// Set in RefreshItemsByData to the actor's name, plus the localized level label and number for
    /// buildings; a ruined alliance center in World mode replaces it with the ruin text.
    /// </summary>
    public UILabel title;

    #region Variables

    //Actor
    private ActorBase _selActor;
    /// <summary>
    /// Both hold the same object as _selActor, cast with "as", so each is null when the actor is
    /// not of that type. The click handlers branch on which one is non-null. RefreshItemsByData can
    /// return early before assigning them, so they may still point at an earlier selection while
    /// the bar is hidden.
    /// </summary>
    private BuildingBase _selBuilding;
    private SundryBase _selSundry;

    /// <summary>
    /// Members are passed around as plain ints in ItemFuncToolData.type and cast back in the click
    /// and tip handlers. The ints come from member order, Info = 0 through RotLine = 16, so
    /// reordering members changes which action a stored type means.
    /// </summary>
    public enum FuncType
    {
        Info,
        InfoRebuild,
        Rebuild,
        Update,
        Cancel,
        Speed,
        TrainingTroops,
        ResearchTroops,
        GoldCollect,
        ManaCollect,
        Remove,
        Donate,
        ClanInfo,
        Gamble,
        Heros,
        SelLine,
        RotLine,
    }

    #endregion

    #region 初始化

    /// <summary>
    /// Adds nothing to the base initialization.
    /// </summary>
    protected override void Init()
    {
        base.Init();
    }

    #endregion

    #region MyRegion

    /// <summary>
    /// The checks run in this order: a null actor hides the bar, then the title is set, then a
    /// failed event-building check hides the bar, then the selection is stored. A destroyed
    /// building hides it as well. Entries are added from general to specific: info first, then
    /// upgrade, then the state or type actions. An empty result hides the bar instead of showing
    /// zero buttons.
    /// </summary>
    public void RefreshItemsByData(ActorBase actor)
    {
        if (actor == null)
        {
            DeActive();
            return;
        }
        var building = actor as BuildingBase;
        // For example, a level 3 building gives its name, " (", the localized INFO_LEVEL text, "3"
        // and ")". This is set before the event check below, so the title changes even when the
        // bar is then hidden.
        if (building != null) title.text = building.BuildingName + " (" + Localization.instance.Get("INFO_LEVEL") + building.BuildingLevel + ")";
        else title.text = actor.BuildingName;
        // When the event manager reports that the selection is not allowed, the bar hides before
        // the selection fields are updated, so they keep the previous actor.
        if (!EventManage.Instance.SelectBuildingIsEventBuilding())
        {
            DeActive();
            return;
        }
        _selActor = actor;
        // A building sets _selBuilding, and _selSundry is assigned from the same cast. Only the
        // branch for whichever one is non-null runs below.
        _selBuilding = actor as BuildingBase;
        _selSundry = actor as SundryBase;

        var datas = new List<ItemDataBase>();
        if (_selBuilding != null)
        {
            // The selection fields are already updated at this point, so they refer to the
            // destroyed building even though the bar hides.
            if (_selBuilding.IsDestroyed())
            {
                DeActive();
                return;
            }

            // Only built buildings (level above 0) get the plain Info entry. At level 0 the only
            // info entry is the rebuild info, and only for an alliance center in World mode.
            if (_selBuilding.BuildingLevel > 0)
            {
                datas.Add(new ItemFuncToolData
                {
                    func = Localization.instance.Get("FUNC_INFO"),
                    icon = "Info",
                    type = (int)FuncType.Info
                });
            }
            else
            {
                if (Level.Instance.gameScene.GameMode == GameMode.World
                    && _selBuilding.BuildingType == (int)BuildingType.AllianceCenter)
                {
                    title.text = Localization.instance.Get("ALLIANCECENTER_RUIN");
                    datas.Add(new ItemFuncToolData
                    {
                        func = Localization.instance.Get("FUNC_INFO"),
                        icon = "Info",
                        type = (int)FuncType.InfoRebuild
                    });
                }
            }

            // Outside World mode nothing past the info entry is added, so a building there shows
            // at most Info or hides entirely.
            if (Level.Instance.gameScene.GameMode == GameMode.World)
            {
                if (_selBuilding.BuildingLevel > 0 && _selBuilding.CanUpgrade())
                {
                    var data = new ItemFuncToolData
                    {
                        func = Localization.instance.Get("FUNC_UPGRADE"),
                        icon = "Upgrade",
                        type = (int)FuncType.Update
                    };
                    // Any cost type other than Gold shows the mana price with the Energy icon.
                    if (_selBuilding.CostType == CostType.Gold)
                    {
                        data.cost = _selBuilding.UpgradingCostGold;
                        data.costIcon = "Gold";
                    }
                    else
                    {
                        data.cost = _selBuilding.UpgradingCostMana;
                        data.costIcon = "Energy";
                    }
                    datas.Add(data);
                }

                // The three states are exclusive. Repairing adds no state actions, upgrading adds
                // Cancel and Speed, and only an idle building reaches the per-type switch.
                if (_selBuilding.IsRepairing())
                {

                }
                else if (_selBuilding.IsUpgrading())
                {
                    datas.Add(new ItemFuncToolData
                    {
                        func = Localization.instance.Get("FUNC_CANCEL"),
                        type = (int)FuncType.Cancel,
                        icon = "Cancel"
                    });
                    // This crystal cost is taken from the time left at refresh; OnShowBuildingFunc
                    // computes it again when clicked, so the two can differ.
                    datas.Add(new ItemFuncToolData
                    {
                        func = Localization.instance.Get("FUNC_SPEED"),
                        type = (int)FuncType.Speed,
                        icon = "Crystal",
                        cost = ResourceManager.NeedCostCrystal2Speed(_selActor.WorkerProcessLeftTime)
                    });
                }
                else
                {
                    // Each BuildingType member without a case reaches the default and throws
                    // ArgumentOutOfRangeException. A new building type therefore needs a case
                    // here, even an empty one.
                    switch ((BuildingType) _selBuilding.BuildingType)
                    {
                        case BuildingType.Main:
                            break;
                        case BuildingType.ResearchCenter:
                            datas.Add(new ItemFuncToolData
                            {
                                func = Localization.instance.Get("RESEARCHCENTER_OPEN"),
                                icon = "ReSearchOpen",
                                type = (int)FuncType.ResearchTroops
                            });
                            break;
                        case BuildingType.AllianceCenter:
                            Debug.Log("Panel Toolbar :BuildingType.AllianceCenter");
                            // A level 0 alliance center offers Rebuild, priced like an upgrade. A
                            // built one offers clan info, plus Donate when the player has a clan.
                            if (_selBuilding.BuildingLevel == 0)
                            {
                                if (!_selBuilding.IsUpgrading())
                                {
                                    var allianceRebuildData = new ItemFuncToolData
                                    {
                                        func = Localization.instance.Get("FUNC_REBUILD"),
                                        icon = "Upgrade",
                                        type = (int)FuncType.Rebuild
                                    };
                                    if (_selBuilding.CostType == CostType.Gold)
                                    {
                                        allianceRebuildData.cost = _selBuilding.UpgradingCostGold;
                                        allianceRebuildData.costIcon = "Gold";
                                    }
                                    else
                                    {
                                        allianceRebuildData.cost = _selBuilding.UpgradingCostMana;
                                        allianceRebuildData.costIcon = "Energy";
                                    }
                                    datas.Add(allianceRebuildData);
                                }
                            }
                            else
                            {
                                datas.Add(new ItemFuncToolData
                                {
                                    func = Localization.instance.Get("MESSAGE_ALLIANCE"),
                                    icon = "Allies",
                                    type = (int) FuncType.ClanInfo
                                });
                                // Donate is only listed for clan members; CanRequestDonate sets
                                // whether the button starts enabled.
                                if (Level.Instance.PlayerRole.ClanManager.HasClan())
                                {
                                    datas.Add(new ItemFuncToolData
                                    {
                                        func = Localization.instance.Get("ALLIANCECENTER_DONATE"),
                                        icon = "Request",
                                        type = (int) FuncType.Donate,
                                        bEnable = Level.Instance.PlayerRole.ClanManager.CanRequestDonate()
                                    });
                                }
                            }
                            break;
                        case BuildingType.GoldMine:
                            var goldMine = _selBuilding as BuildingGoldMine;
                            // The collect button only appears while the mine holds more than 0
                            // resource, so collecting and refreshing removes it.
                            if (goldMine != null && goldMine.Resource > 0)
                            {
                                datas.Add(new ItemFuncToolData
                                {
                                    func = Localization.instance.Get("FUNC_COLLECT"),
                                    type = (int) FuncType.GoldCollect,
                                    icon = "Gold"
                                });
                            }
                            break;
                        case BuildingType.ManaSource:
                            var manaSource = _selBuilding as BuildingManaSource;
                            if (manaSource != null && manaSource.Resource > 0)
                            {
                                datas.Add(new ItemFuncToolData
                                {
                                    func = Localization.instance.Get("FUNC_COLLECT"),
                                    type = (int) FuncType.ManaCollect,
                                    icon = "Energy"
                                });
                            }
                            break;
                        case BuildingType.GoldStorage:
                            break;
                        case BuildingType.ManaStorage:
                            break;
                        case BuildingType.Barracks:
                            datas.Add(new ItemFuncToolData
                            {
                                func = Localization.instance.Get("BARRACKS_OPEN"),
                                type = (int)FuncType.TrainingTroops,
                                icon = "Train"
                            });
                            break;
                        case BuildingType.Camp:
                            break;
                        case BuildingType.Shrine:
                            datas.Add(new ItemFuncToolData
                            {
                                func = Localization.instance.Get("HEROS"),
                                icon = "Heroes",
                                type = (int)FuncType.Heros
                            });
                            break;
                        case BuildingType.Wall:
                            // While walls can be line-selected, the bar offers SelLine until a
                            // line is chosen and RotLine afterwards.
                            var wall = _selBuilding as BuildingWall;
                            if (wall != null)
                            {
                                if (wall.CanSelLienWalls())
                                {
                                    if (!wall.HasSelLineWalls())
                                    {
                                        datas.Add(new ItemFuncToolData
                                        {
                                            func = Localization.instance.Get("SELECT_LINE"),
                                            icon = "SelRow",
                                            type = (int)FuncType.SelLine
                                        });
                                    }
                                    else
                                    {
                                        // Once a line is selected, the Info and Upgrade entries
                                        // added earlier are dropped, so RotLine is the only
                                        // button.
                                        datas.Clear();
                                        datas.Add(new ItemFuncToolData
                                        {
                                            func = Localization.instance.Get("ROT_LINE"),
                                            icon = "RoWall",
                                            type = (int)FuncType.RotLine
                                        });
                                    }
                                }
                            }
                            break;
                        case BuildingType.Tower1:
                            break;
                        case BuildingType.Tower2:
                            break;
                        case BuildingType.Tower3:
                            break;
                        case BuildingType.Tower4:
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
                            break;
                        case BuildingType.LuckyHouse:
                            datas.Add(new ItemFuncToolData
                            {
                                func = Localization.instance.Get("GAMBLE"),
                                type = (int) FuncType.Gamble,
                                icon = "Gamble"
                            });
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

        }
        else if (_selSundry != null)
        {
            // Sundry actions exist only in World mode: Cancel while a worker is processing it,
            // otherwise Remove. Remove shows RemoveCost, truncated to int, with the icon for the
            // sundry's cost type.
            if (Level.Instance.gameScene.GameMode == GameMode.World)
            {
                if (_selSundry.IsWorkerProcessing())
                {
                    datas.Add(new ItemFuncToolData
                    {
                        func = Localization.instance.Get("FUNC_CANCEL"),
                        type = (int)FuncType.Cancel,
                        icon = "Cancel"
                    });
                }
                else
                {
                    datas.Add(new ItemFuncToolData
                    {
                        func = Localization.instance.Get("FUNC_REMOVE"),
                        type = (int)FuncType.Remove,
                        cost = (int)_selSundry.RemoveCost,
                        icon = ResourceManager.GetCostTypeIcon(_selSundry.CostType)
                    });
                }
            }
        }

        // For example, a level 0 building that is not an alliance center, outside World mode,
        // produces no entries and the bar hides.
        if (datas.Count <= 0)
        {
            DeActive();
            return;
        }
        // Calls the list overload, not this method again.
        RefreshItemsByData(datas);
    }

    /// <summary>
    /// Refreshes from the stored actor. When the scene is a SceneBuilding whose current selection
    /// differs, the stored actor is dropped and the bar hides. In any other scene type the stored
    /// actor is reused as is. The collect, donate and line-select actions call this to rebuild the
    /// buttons.
    /// </summary>
    public void RefreshItemsByData()
    {
        var gameScene = Level.Instance.gameScene as SceneBuilding;
        if (gameScene != null)
            if (_selActor != gameScene.GetCurSelActor())
            {
                _selActor = null;
            }
        RefreshItemsByData(_selActor);
    }

    /// <summary>
    /// 设置攻击关卡时调用（Enemys Assets）清空建筑引用方便在建筑模式选择面板
    /// </summary>
    public void ClearSelBuilding()
    {
        // Only _selActor is cleared, so the next parameterless refresh passes null and hides the
        // bar; _selBuilding and _selSundry are left as they are.
        _selActor = null;
    }

    /// <summary>
    /// Runs as the callback of the resource Cost call: it raises the stored building's level and
    /// returns to the main interface view.
    /// </summary>
    void DelOnUpgrade()
    {
        _selBuilding.UpgradeLevelUnsafe();
        UIManager.Instance.GotoView(typeof(ViewInterface), false);
    }

    /// <summary>
    /// Continuation given to the worker-lack popup; it makes the same Cost call as the Rebuild
    /// branch, priced in gold or mana by the building's cost type.
    /// </summary>
    void DelWorkerDoUpgrade()
    {
        Level.Instance.PlayerRole.ResourceManager.Cost(_selBuilding.CostType, _selBuilding.CostType == CostType.Gold ? _selBuilding.UpgradingCostGold : _selBuilding.UpgradingCostMana, true, DelOnUpgrade);
    }

    /// <summary>
    /// The int comes from the button's ItemFuncToolData.type. Views are found with GetViewByType
    /// and opened on the stored building; the "as" casts to subclasses pass null when the building
    /// is another type.
    /// </summary>
    void OnShowBuildingFunc(int type)
    {
        FuncType funcType = (FuncType)type;
        switch (funcType)
        {
            case FuncType.Info:
                {
                    var curView = UIManager.Instance.GetViewByType(typeof(ViewBuildingInfo)) as ViewBuildingInfo;
                    curView.OpenView(_selBuilding);
                }
                break;
            case FuncType.InfoRebuild:
                {
                    var curView = UIManager.Instance.GetViewByType(typeof(ViewClanRebuild)) as ViewClanRebuild;
                    curView.OpenView(_selBuilding);
                }
                break;
            case FuncType.Rebuild:
                // Rebuild needs a free worker. Without one, the worker-lack popup opens with
                // DelWorkerDoUpgrade, which makes the cost call itself.
                if (WorkerManage.Instance.IsHaveLeisureWorker)
                {
                    Level.Instance.PlayerRole.ResourceManager.Cost(_selBuilding.CostType, _selBuilding.CostType == CostType.Gold ? _selBuilding.UpgradingCostGold : _selBuilding.UpgradingCostMana, true, DelOnUpgrade);
                }
                else
                {
                    WorkerManage.Instance.WorkerLackPopWindow(DelWorkerDoUpgrade);
                }
                break;
            case FuncType.Cancel:
                // A building gets the stop-upgrade confirmation and a sundry the stop-removal one.
                // Both confirm into OnCancelUpgrading. The building name key is the BuildingType
                // member name plus "_NAME", for example Barracks gives "Barracks_NAME", and it
                // replaces "&b&" in the message.
                if (_selBuilding != null)
                {
                    MessageBoxManager.Instance.OpenMessageBoxOkCancel
                        (Localization.instance.Get("STOP_UPGRADE"),
                        UtilityEx.TranTextBySymbol(Localization.instance.Get("STOP_UPGRADE_CONTENT"), "&b&",
                            Localization.instance.Get(((BuildingType)_selBuilding.BuildingType) + "_NAME")),
                        Localization.instance.Get("OKAY"),
                        Localization.instance.Get("CANCEL"),
                        OnCancelUpgrading);
                }
                else
                {
                    MessageBoxManager.Instance.OpenMessageBoxOkCancel
                        (Localization.instance.Get("STOP_REMOVE"),
                        UtilityEx.TranTextBySymbol(
                            Localization.instance.Get("STOP_REMOVE_CONTENT_OBSTACLES"), "&b&", _selSundry.BuildingName),
                        Localization.instance.Get("OKAY"),
                        Localization.instance.Get("CANCEL"),
                        OnCancelUpgrading);
                }
                break;
            case FuncType.Update:
                {
                    var curView = UIManager.Instance.GetViewByType(typeof(ViewBuildingUpgrade)) as ViewBuildingUpgrade;
                    curView.OpenView(_selBuilding);
                }
                break;
            case FuncType.Speed:
                // The crystal price is recomputed from the time left at click time and passed both
                // as text and as the amount. OnSpeedUpgrading gets that amount on confirm, and
                // RefreshSpeedUpgradingMsg keeps the text current while the box is open. No box
                // opens when no building is selected.
                var crystals = ResourceManager.NeedCostCrystal2Speed(_selActor.WorkerProcessLeftTime);
                if (_selBuilding != null)
                {
                    // Level 0 means the building is still under construction, so it gets the
                    // finish-construction wording; otherwise it gets the finish-upgrade wording.
                    // Both replace "&n&" with the crystal count.
                    if (_selBuilding.BuildingLevel == 0)
                    {
                        MessageBoxManager.Instance.OpenMessageBoxCost(Localization.instance.Get("POP_SPEED_BUILD"), UtilityEx.TranTextBySymbol(Localization.instance.Get("DO_YOU_WANT_FINISH_CONSTRUCTION"), "&n&", crystals + ""), crystals + "", "Crystal", OnSpeedUpgrading, crystals, RefreshSpeedUpgradingMsg);
                    }
                    else
                    {
                        MessageBoxManager.Instance.OpenMessageBoxCost(Localization.instance.Get("POP_SPEED_UPGRADE"), UtilityEx.TranTextBySymbol(Localization.instance.Get("DO_YOU_WANT_FINISH_UPGRADE"), "&n&", crystals + ""), crystals + "", "Crystal", OnSpeedUpgrading, crystals, RefreshSpeedUpgradingMsg);
                    }
                }
                break;
            case FuncType.TrainingTroops:
                {
                    var curView = UIManager.Instance.GetViewByType(typeof(ViewTrainingTroops)) as ViewTrainingTroops;
                    curView.OpenView(_selBuilding as BuildingBarracks);
                }
                break;
            case FuncType.ResearchTroops:
                {
                    var curView = UIManager.Instance.GetViewByType(typeof(ViewResearchTroops)) as ViewResearchTroops;
                    curView.OpenView(_selBuilding as BuildingResearchCenter);
                }
                break;
            case FuncType.GoldCollect:
                {
                    // The refresh rebuilds the list, so the collect button reflects the new
                    // Resource value.
                    var goldMine = _selBuilding as BuildingGoldMine;
                    if (goldMine != null)
                    {
                        goldMine.CollectResource();
                    }
                    RefreshItemsByData();
                }
                break;
            case FuncType.ManaCollect:
                {
                    var manaSource = _selBuilding as BuildingManaSource;
                    if (manaSource != null)
                    {
                        manaSource.CollectResource();
                    }
                    RefreshItemsByData();
                }
                break;
            case FuncType.Remove:
                // Removal starts without any confirmation box.
                _selSundry.StartRemove();
                break;
            case FuncType.ClanInfo:
                // Clan members see their clan details; everyone else is sent to clan creation.
                if (Level.Instance.PlayerRole.ClanManager.HasClan())
                {
                    var detailsView = UIManager.Instance.GetViewByType(typeof(ViewClanDetails)) as ViewClanDetails;
                    detailsView.OpenView();
                }
                else
                {
                    var curView = (ViewClanCreate)UIManager.Instance.GetViewByType(typeof(ViewClanCreate));
                    curView.OpenView();
                }
                break;
            case FuncType.Donate:
                // During the donate cooldown the click does nothing. Otherwise the request is sent
                // and the bar is rebuilt, which updates the Donate button's enabled state.
                if (Level.Instance.PlayerRole.ClanManager.IsDonateNotInCd())
                {
                    MailBoxManager.Instance.RequistDonate();
                    RefreshItemsByData();
                }
                break;
            case FuncType.Gamble:
                {
                    var curView = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
                    curView.OpenView(null, ViewGamble.OpenType.Open4Gamble);
                }
                break;
            case FuncType.Heros:
                if (_selBuilding != null && _selBuilding is BuildingShrine)
                {
                    var curView = UIManager.Instance.GetViewByType(typeof(ViewHeroHire)) as ViewHeroHire;
                    curView.OpenView(_selBuilding as BuildingShrine);
                }
                break;
            case FuncType.SelLine:
                var wall = _selBuilding as BuildingWall;
                if (wall != null)
                {
                    // Refreshing after selecting the line swaps the SelLine button for RotLine.
                    wall.SelLineWalls();
                    RefreshItemsByData();
                }
                break;
            case FuncType.RotLine:
                var wall1 = _selBuilding as BuildingWall;
                if (wall1 != null)
                {
                    // No refresh follows, so the RotLine button stays and can be pressed again.
                    wall1.RotLineWalls();
                }
                break;
        }
    }

    /// <summary>
    /// Pairs datas[i] with _buttons[i] by index, so _buttons needs at least datas.Count entries.
    /// Buttons that are not ItemFuncToolBtn and entries that are not ItemFuncToolData are skipped.
    /// </summary>
    protected override void FillDataByItemData(List<ItemDataBase> datas)
    {
        for (var i = 0; i < datas.Count; i++)
        {
            var baseButton = _buttons[i] as ItemFuncToolBtn;
            if (baseButton == null) continue;
            var data = datas[i] as ItemFuncToolData;
            if (data != null)
            {
                // The button keeps the click callback and returns the entry's type int to it.
                baseButton.FillData(data, OnShowBuildingFunc);
                RegiestTipEvent(baseButton, data.type);
            }
        }
    }

    /// <summary>
    /// 为建筑功能按钮节点添加点击引导
    /// </summary>
    /// <param name="btn"></param>
    /// <param name="type"></param>
    protected void RegiestTipEvent(ItemFuncToolBtn btn, int type)
    {
        // The enable state is applied first for every type. Then Update, Speed, TrainingTroops and
        // Heros buttons get an EventButton registered with their tip type, and their EventMenuItem
        // is pointed at this bar's full button list.
        var funcType = (FuncType)type;

        EventButton myEventButton = null;
        SetEventToolBaeClick(btn, funcType);
        switch (funcType)
        {
            case FuncType.Info:
                break;
            case FuncType.Update:
                myEventButton = GetBtnComponent(btn);
                myEventButton.RegiestTipEvent(TipButtonType.BtnUpgrade);
                // The EventMenuItem is created once per button and reused; its ItemList is
                // reassigned on every refresh.
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                break;
            case FuncType.Cancel:
                break;
            case FuncType.Speed:
                myEventButton = GetBtnComponent(btn);
                myEventButton.RegiestTipEvent(TipButtonType.BtnSpeed);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                break;
            case FuncType.TrainingTroops:
                myEventButton = GetBtnComponent(btn);
                myEventButton.RegiestTipEvent(TipButtonType.BtnTrain);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                break;
            case FuncType.Heros:
                myEventButton = GetBtnComponent(btn);
                myEventButton.RegiestTipEvent(TipButtonType.BtnShrineHero);
                if (btn.EventMenuItem == null)
                {
                    btn.EventMenuItem = new EventMenuItem();
                }
                btn.EventMenuItem.ItemList = _buttons;
                break;
            case FuncType.ResearchTroops:
                break;
            case FuncType.GoldCollect:
                break;
            case FuncType.ManaCollect:
                break;
            case FuncType.Remove:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 获取按钮事件设置组件
    /// </summary>
    /// <param name="btn"></param>
    /// <returns></returns>
    protected EventButton GetBtnComponent(ItemFuncToolBtn btn)
    {
        // Reuses an existing EventButton, so repeated refreshes do not stack components on the
        // same button object.
        EventButton myEvent = btn.GetComponent<EventButton>();
        if (myEvent == null)
        {
            myEvent = btn.gameObject.AddComponent<EventButton>();
        }
        return myEvent;
    }


    /// <summary>
    /// clickEnable marks buttons that the event lock should disable. It is cleared for the button
    /// whose tip the event currently points at, and it is always cleared for collect and remove.
    /// </summary>
    private void SetEventToolBaeClick(ItemFuncToolBtn btn, FuncType funcType)
    {
        bool clickEnable = true;
        switch (funcType)
        {
            case FuncType.Info:
                break;
            case FuncType.Update:
                if (EventState.Instance.GetNowTipButtonType == TipButtonType.BtnUpgrade)
                {
                    clickEnable = false;
                }
                break;
            case FuncType.Cancel:
                break;
            case FuncType.Speed:
                if (EventState.Instance.GetNowTipButtonType == TipButtonType.BtnSpeed)
                {
                    clickEnable = false;
                }
                break;
            case FuncType.TrainingTroops:
                if (EventState.Instance.GetNowTipButtonType == TipButtonType.BtnTrain)
                {
                    clickEnable = false;
                }
                break;
            case FuncType.Heros:
                if (EventState.Instance.GetNowTipButtonType == TipButtonType.BtnShrineHero)
                {
                    clickEnable = false;
                }
                break;
            case FuncType.ResearchTroops:
                break;
            case FuncType.GoldCollect:
                clickEnable = false;
                break;
            case FuncType.ManaCollect:
                clickEnable = false;
                break;
            case FuncType.Remove:
                clickEnable = false;
                break;
            case FuncType.Donate:
                break;
            case FuncType.ClanInfo:
                break;
            default:
                break;
        }
        // While an event runs and is not loosened, marked buttons are disabled and the rest are
        // re-enabled if they were off. For example, with the upgrade tip active, Info is disabled
        // and Upgrade stays clickable. Outside events, or when loosened, any disabled button is
        // re-enabled.
        if (EventManage.Instance.GetEventRun && clickEnable && !EventState.Instance.GetIsLoosen)
        {
            btn.SetBtnEnable(false);
        }
        else if (!btn.btn.GetEnableClick)
        {
            btn.SetBtnEnable(true);
        }
    }

    /// <summary>
    /// Receives the crystal amount from the cost box. A building is sped up by its LeftUpgradeTime,
    /// and a sundry by its WorkerProcessLeftTime.
    /// </summary>
    void OnSpeedUpgrading(int costCrystals)
    {
        if (_selBuilding != null)
        {
            _selBuilding.SpeedUpgrade(_selBuilding.LeftUpgradeTime, costCrystals);
        }
        else if (_selSundry != null)
        {
            _selSundry.SpeedRemove(_selSundry.WorkerProcessLeftTime, costCrystals);
        }
    }

    /// <summary>
    /// Recomputes the price from the building's current time left so the open box's text and amount
    /// follow the countdown. The title wording uses the same level 0 rule as the Speed click.
    /// </summary>
    void RefreshSpeedUpgradingMsg(MessageBoxCost messageBox)
    {
        if (_selBuilding != null)
        {
            var crystals = ResourceManager.NeedCostCrystal2Speed(_selBuilding.WorkerProcessLeftTime);
            if (_selBuilding.BuildingLevel == 0)
            {
                messageBox.Refresh(Localization.instance.Get("POP_SPEED_BUILD"), UtilityEx.TranTextBySymbol(Localization.instance.Get("DO_YOU_WANT_FINISH_CONSTRUCTION"), "&n&", crystals + ""), crystals + "");
            }
            else
            {
                messageBox.Refresh(Localization.instance.Get("POP_SPEED_UPGRADE"), UtilityEx.TranTextBySymbol(Localization.instance.Get("DO_YOU_WANT_FINISH_UPGRADE"), "&n&", crystals + ""), crystals + "");
            }
        }
    }

    /// <summary>
    /// The index from the message box is not used. When no building is stored, the stored sundry's
    /// removal is cancelled.
    /// </summary>
    void OnCancelUpgrading(int idx)
    {
        if (_selBuilding != null)
        {
            _selBuilding.UpgradeCancel();
        }
        else
        {
            _selSundry.RemoveCancel();
        }
    }

    public void CloseOnCancelUpgrading()
    {
        // Passes OnCancelUpgrading, the callback that both cancel confirmations in
        // OnShowBuildingFunc were opened with.
        MessageBoxManager.Instance.ClostWaitDelBox(OnCancelUpgrading);
    }

    #endregion
}
