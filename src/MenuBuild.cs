/*
 * Runs the build menu that follows a selected building, with OK and Close buttons and tip arrows.
 * SetBuilding, SetTipBuildingArrow and ShowArrow set the selected building, and Update moves the
 * menu to that building's top position each frame. OK checks placement, then either charges the
 * building's cost or, when no worker is free, opens a worker-lack window whose callback charges
 * the cost. Both cost paths pass DelOnBuild, which builds the building and hides the menu if it is
 * now created. Close dismantles the selection and clears it.
 */
using System.Collections.Generic;
using Message;
using UnityEngine;
using Type = AutoGenerate.Type;
using AutoGenerate.Data;
class MenuBuild : ItemBase
{
    public ItemButton btnClose;
    public ItemButton btnOk;
    public GameObject TipArrow;
    public GameObject TipArrowAttack;//提示点击建筑物攻击
    public bool bEditMode;
    private bool IsShowTipArrow = false;
    /// <summary>
    /// Only SetBuilding sets this field. _selBuilding holds the same object cast to BuildingBase,
    /// or null if it is not one. The arrow methods set _selBuilding alone.
    /// </summary>
    ActorBase _selActor;
    BuildingBase _selBuilding;


    public void SetBuilding(ActorBase building,bool showOk = true)
    {
        this.Active();
        // With showOk false, only the close button is shown.
        NGUITools.SetActive(btnOk.gameObject, showOk);
        NGUITools.SetActive(btnClose.gameObject, true);
        _selActor = building;
        _selBuilding = _selActor as BuildingBase;
        //hide arrow
        if (!EventManage.Instance.GetEventRun && TipArrow && TipArrow.activeSelf)
        {
            // On selection, the tip arrow is hidden only when GetEventRun is false and the arrow
            // is currently showing.
            NGUITools.SetActive(TipArrow.gameObject, false);
        }
    }
    /// <summary>
    /// 显示TIP 箭头
    /// </summary>
    public void SetTipBuildingArrow(BuildingBase building, Type.ArrowType arrowType)
    {

        base.gameObject.SetActive(true);
        // Both buttons appear only while the building is not yet created.
        btnClose.gameObject.SetActive(!building.IsCreated());
        btnOk.gameObject.SetActive(!building.IsCreated());
        _selBuilding = building;
        switch (arrowType)
        {
            case Type.ArrowType.Arrow1:
            {
                    TipArrow.gameObject.SetActiveRecursively(true);
                    TipArrow.transform.localPosition = new Vector3(0,0,0);
                    // Puts the arrow at the menu's origin and each of its children at z -100.
                    foreach (Transform child in TipArrow.transform)
                    {
                        child.localPosition = new Vector3(0,0,-100);
                    }
                    // The checks run in order, so ArrowSceneTypes is indexed only when the manager
                    // and its list exist.
                    if (GameEventViewManage.Instance!=null &&
                        GameEventViewManage.Instance.ArrowSceneTypes != null &&
                        GameEventViewManage.Instance.ArrowSceneTypes[0] != null)
                    {
                        GameEventViewManage.Instance.ArrowSceneTypes[0].transform.localPosition = new Vector3(0,80, 0);
                    }
                    IsShowTipArrow = true;
                }
                break;
            case Type.ArrowType.ScreenArrow1:
            {
                    NGUITools.SetActive(TipArrowAttack.gameObject, true);
                    IsShowTipArrow = true;
                }
            break;
        }
    }
    /// <summary>
    /// 显示箭头
    /// </summary>
    public void ShowArrow(BuildingBase building)
    {
        if (building == null)
        {
            return;
        }
        base.gameObject.SetActive(true);
        btnClose.gameObject.SetActive(!building.IsCreated());
        btnOk.gameObject.SetActive(!building.IsCreated());
        _selBuilding = building;

        TipArrow.gameObject.SetActiveRecursively(true);
        TipArrow.transform.localPosition = new Vector3(0, 0, 0);
        foreach (Transform child in TipArrow.transform)
        {
            child.localPosition = new Vector3(0, 0, -100);
        }
    }
    /// <summary>
    /// 隐藏箭头
    /// </summary>
    public void HideArrow()
    {
        _selActor = null;
        _selBuilding = null;
        DeActive();
    }

    /// <summary>
    /// 设置show TipArrow
    /// </summary>

    public void SetTipButtonArrow(bool active, Type.ArrowType arrowType)
    {
        // The menu object itself is toggled only in Building game mode; the matching arrow is
        // toggled in every mode.
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Building)
        {
            gameObject.SetActive(active);
        }
        switch (arrowType)
        {
            case Type.ArrowType.Arrow1:
                {
                    if (TipArrow != null)
                    {
                        TipArrow.transform.localPosition = new Vector3(0, 0, 0);
                        NGUITools.SetActive(TipArrow.gameObject, active);
                    }
                }
                break;
            case Type.ArrowType.ScreenArrow1:
                {
                    if (TipArrowAttack!=null)
                    {
                        NGUITools.SetActive(TipArrowAttack.gameObject, active);
                    }
                }
                break;
        }
    }

    void Update()
    {
        // Follows the building only while it has an animated sprite.
        if (_selBuilding != null && _selBuilding.animatedSprite != null)
        {
            var pos = _selBuilding.TopPosition;
            transform.position = pos;
        }
    }

	protected override void Init()
    {
        base.Init();
        // Both buttons register their handler at callback index 0.
        btnClose.SetBtnCallback(0, OnClose);
        btnOk.SetBtnCallback(0, OnBuild);
    }
    
    void OnBuild(int idx)
    {
        if (_selBuilding != null)
        {
            BuildingDefines buildingDefines = CharacterDefineData.Instance.
                Manager.BuildingDefinesData.GetPropertyByKeyName((Type.BuildingType)_selBuilding.BuildingType);
            if (!_selBuilding.CanPutDown())
            {
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect",
                    Localization.instance.Get("HINT_CLIENT_INVALID_CONSTRUCTION_LOCATION"),
                    LeTextAnimatorManager.Red, false, 0);
                // The start flag is false when placement fails, and true on every other path,
                // including when the worker-lack window opens.
                EventState.Instance.SetisStartBuilding = false;
            }
            else
            {
                // Types 21, 19 and 20 skip the free-worker check. For type 21, the cost comes from
                // GetNextWorkerShackCost instead of BuildingCost.
                if (WorkerManage.Instance.IsHaveLeisureWorker || _selBuilding.BuildingType == 21
                    || _selBuilding.BuildingType == 19 || _selBuilding.BuildingType == 20)
                {
                    if (buildingDefines.CostType == Type.CostType.Crystal)
                    {
                        // Tags a crystal spend with its event type before Cost runs.
                        ResourceManager.costCrystalsContex.costEventType = RecordMessageEncoder.CostCrystalsEventType.BuyCrystalsCostBuilding;
                    }
                    int buildingCost=buildingDefines.BuildingCost;
                    if (_selBuilding.BuildingType == 21)
                    {
                        buildingCost = WorkerManage.Instance.GetNextWorkerShackCost();
                    }
                    Level.Instance.PlayerRole.ResourceManager.Cost(buildingDefines.CostType,
                    buildingCost, true, DelOnBuild);
                }
                else
                {
                    WorkerManage.Instance.WorkerLackPopWindow(DelOnWorkerLackPopWindow);
                }
                EventState.Instance.SetisStartBuilding = true;
            }
        }
    }

    private void DelOnBuild()
    {
        // Runs as the Cost callback. It builds first, then may pause the upgrade if the event
        // pause flag is set, and for type 21 it logs the worker total under STORE_WORKER.
        DelWorkerDo();

        if (EventState.Instance.GetEventBuildingPauseBuild)
        {
            _selBuilding.SetLocalUpgradePause(true);
        }
        if (_selBuilding.BuildingType == 21)
        {
            var parameters = new Dictionary<string, string>();
            parameters["NumBefore"] = WorkerManage.Instance.GetWorkerTotal.ToString();
            NativeBridges.LogEventWithParam(UserLogEventDefine.STORE_WORKER, parameters);
        }
    }

    private void DelOnWorkerLackPopWindow()
    {
        // Runs later, as the worker-lack window's callback, so it reads _selBuilding again and
        // needs it still set. It charges BuildingCost through the same DelOnBuild path.
        BuildingDefines buildingDefines = CharacterDefineData.Instance.
            Manager.BuildingDefinesData.GetPropertyByKeyName((Type.BuildingType)_selBuilding.BuildingType);
        if (buildingDefines.CostType == Type.CostType.Crystal)
        {
            ResourceManager.costCrystalsContex.costEventType = RecordMessageEncoder.CostCrystalsEventType.BuyCrystalsCostBuilding;
        }
        Level.Instance.PlayerRole.ResourceManager.Cost(buildingDefines.CostType,
        buildingDefines.BuildingCost, true, DelOnBuild);
    }

    private void DelWorkerDo()
    {
        _selBuilding.Build();
        // The menu is hidden only if Build left the building created; otherwise it stays open.
        if (_selBuilding.IsCreated())
        {
            DeActive();
        }
    }

    void OnClose(int idx)
    {
        // Falls back to the building set by the arrow methods when no actor was selected.
        ActorBase actor = _selActor ?? _selBuilding;
        if (actor != null)
        {
            // Dismantles whichever object was selected; clearing both references afterwards stops
            // Update from following it.
            actor.Dismantle();
        }
        _selActor = null;
        _selBuilding = null;
        DeActive();
    }
}
