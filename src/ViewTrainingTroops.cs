/*
 * Shows a barracks' troop production: the producible troops, the queue of training slots, the
 * capacity text and an instant-finish button. OpenView stores the barracks. RefreshView rebuilds
 * the troop list, and OnUpdate refreshes the training status and timers every frame once a
 * barracks is set. The status step switches between a normal hint and a camp-full warning based on
 * housing space, and it counts troops queued in every barracks toward the capacity shown. A
 * StartProduce building message triggers an extra status update.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("UI/Views/ViewTrainingTroops")]
class ViewTrainingTroops : ViewBase
{
    public UILabel trainingCapacity;
    public UILabel trainingCapacityHint;
    public PanelTroopProduceList troopList;
    public PanelTroopTrainingSlotList trainingSlotList;
    public ItemCostSpeedButton btnFinishNow;
    public UILabel tabHint;
    public UISprite hintBar;
    public UISprite arrow;
    public UILabel fullHintTitle;
    public UILabel fullHint;
    private BuildingBarracks _barracks;

    protected override void Init()
    {
        base.Init();
        // 添加数字
        trainingCapacity.text = Localization.instance.Get("BARRACKS_OPEN") + "0/0";

        RegiestTipEvent();
    }

    /// <summary>
    /// Speeds up training using the barracks' total remaining training time and the crystal cost
    /// derived from it, both read at click time.
    /// </summary>
    private void OnFinishNow(int idx)
    {
        int totalLeftTime = _barracks.TotalLeftTrainingTime();
        int costCrystal = ResourceManager.NeedCostCrystal2Speed(totalLeftTime);
        _barracks.SpeedTraining(totalLeftTime, costCrystal);
    }

    public void OpenView(BuildingBarracks barracks)
    {
        _barracks = barracks;
        ActiveAnim();
    }

    public override void RefreshView()
    {
        base.RefreshView();

        if (_barracks == null)
            return;

        troopList.RefreshItemsByData(Level.Instance.PlayerRole, _barracks);
        UpdateTrainingStatus();

    }

    protected override void RegisterLister()
    {
        MsgCenter.GUICenter.AddListener(OnBuildingMsg, MsgInternalDefine.Building);
    }

    protected override void UnRegisterLister()
    {
        MsgCenter.GUICenter.RemoveListener(OnBuildingMsg, MsgInternalDefine.Building);
    }

    private void OnBuildingMsg(MsgBase msg)
    {
        // Unity's overloaded == reports a destroyed view as null, so late messages are dropped.
        if (this == null)
            return;

        MsgBuilding buildingMsg = msg as MsgBuilding;
        if (buildingMsg.msgType == MsgBuildingDefine.StartProduce)
        {
            Debug.Log("OnBuildingMsg StartProduce");
            if (_barracks != null)
            {
                UpdateTrainingStatus();
            }
        }
    }

    protected override void OnUpdate()
    {
        if (_barracks == null)
            return;

        UpdateTrainingStatus();
        UpdateTrainingTime();
    }

    private void UpdateTrainingStatus()
    {
        // The queue text is updated only for a barracks above level zero; otherwise it keeps its
        // earlier value, which Init sets to "0/0".
        if (_barracks.BuildingLevel > 0)
        {
            trainingCapacity.text = Localization.instance.Get("BARRACKS_OPEN") + _barracks.LengthNow + "/" + _barracks.GetPropertyData(_barracks.BuildingLevel).QueueLength;
        }
        trainingSlotList.RefreshItemsByData(Level.Instance.PlayerRole, _barracks);


        var producingSoldierType = _barracks.ProducingSoldierType;
        // The warning state applies when something is in production and the used housing space has
        // reached the maximum. Both branches check activeSelf first, so the colour and the
        // visibility change only on transitions and not on every frame.
        if (producingSoldierType >= 0 && _barracks.Role.CampManager.GetUsedHouseSpace() >= _barracks.Role.CampManager.GetMaxHouseSpace())
        {

            if(tabHint.gameObject.activeSelf)
            {
                hintBar.color = new Color(1, 0.34901962f, 0.5294118f);
                NGUITools.SetActive(tabHint.gameObject, false);

            }
            if (!fullHintTitle.gameObject.activeSelf)
            {
                hintBar.color = new Color(1, 0.34901962f, 0.5294118f);
                NGUITools.SetActive(fullHintTitle.gameObject, true);
                NGUITools.SetActive(fullHint.gameObject,true);
            }
            
        }
        else
        {
            if(!tabHint.gameObject.activeSelf)
            {
                hintBar.color = new Color(0, 0.72156864f, 1);
                NGUITools.SetActive(tabHint.gameObject, true);
                NGUITools.SetActive(fullHintTitle.gameObject, false);
                NGUITools.SetActive(fullHint.gameObject, false);
            }
            if (fullHintTitle.gameObject.activeSelf)
            {
                hintBar.color = new Color(0, 0.72156864f, 1);
                NGUITools.SetActive(fullHintTitle.gameObject, false);
                NGUITools.SetActive(fullHint.gameObject, false);
            }
        }



        // A negative producing type means nothing is being trained, so the capacity hint is
        // cleared and the progress and layout steps are skipped.
        if (producingSoldierType < 0)
        {

            trainingCapacityHint.text = string.Empty;
            return;
        }


        List<BuildingBase> buildings = new List<BuildingBase>();

        // Every building of this type is cast to BuildingBarracks in the loop, so the list must
        // hold only barracks. For example, 40 used housing space plus queues of 5 and 3, with a
        // maximum of 60, shows 48/60.
        _barracks.Role.GetAllBuildingByType(8, buildings);
        int currently_handling_troop_num = 0;
        if (buildings != null)
        {
            foreach (BuildingBarracks barracks in buildings)
            {
                currently_handling_troop_num += barracks.LengthNow;
            }
        }
        trainingCapacityHint.text = Localization.instance.Get("BARRACKS_TRAIN_CAPACITY") +
            (_barracks.Role.CampManager.GetUsedHouseSpace() + currently_handling_troop_num).ToString() +
            "/" +
            _barracks.Role.CampManager.GetMaxHouseSpace();



        int timeLeft = _barracks.TimeLeft;
        int trainingTime = _barracks.TrainingTime(producingSoldierType);

        // 生产中
        if (trainingSlotList.curTrainingSlot != null)
        {
            // Fills the current slot's bar with the unit's full training time and its remaining
            // time.
            trainingSlotList.curTrainingSlot.curTrainProgress.FillData(string.Empty, null,
                trainingTime, timeLeft, ItemProgressBar.ProgressType.Time,
                ItemProgressBar.TextSuffixFormat.Current);
        }

        // Flags the anchor adjuster under the finish button to reposition after the status update.
        var adj = btnFinishNow.GetComponentInChildren<ItemPosAnchorAdjuster>();
        if (adj != null)
        {
            adj.repositionNow = true;
        }

    }

    private void UpdateTrainingTime()
    {
        if (_barracks.ProducingSoldierType > 0)
        {
            int timeLeft = _barracks.TimeLeft;
            int trainingTime = _barracks.TrainingTime(_barracks.ProducingSoldierType);
            if (trainingSlotList.curTrainingSlot != null)
            {
                trainingSlotList.curTrainingSlot.curTrainProgress.FillData(string.Empty, null,
                                           trainingTime, timeLeft, ItemProgressBar.ProgressType.Time,
                                           ItemProgressBar.TextSuffixFormat.Current);
            }
        }

        // While producing, the finish button is shown and refilled every frame with the current
        // total remaining time and its cost; otherwise the button and the arrow are hidden. The
        // arrow check relies on Unity's bool conversion, which is false for a missing or destroyed
        // sprite.
        if (_barracks.IsProducing)
        {
            if (!btnFinishNow.gameObject.active)
            {
                btnFinishNow.Active();
            }
            if (arrow)
            {
                arrow.gameObject.SetActive(true);
            }
            float totalLeftTime = _barracks.TotalLeftTrainingTime();
            int costCrystal = ResourceManager.NeedCostCrystal2Speed(totalLeftTime);
            btnFinishNow.FillData(totalLeftTime, costCrystal, OnFinishNow);
        }
        else
        {
            if (arrow)
            {
                arrow.gameObject.SetActive(false);
            }
            if (btnFinishNow.gameObject.active)
            {
                btnFinishNow.DeActive();
            }
        }
    }

    /// <summary>
    /// Returns the current queue length only for a set barracks above level zero, and 0 otherwise.
    /// </summary>
    public int GetBarracksLengthNow
    {
        get
        {
            if (_barracks != null && _barracks.BuildingLevel > 0)
            {
                return _barracks.LengthNow;
            }
            return 0;
        }
    }

    /// <summary>
    /// Registers the close button's tip, adding an EventButton first if the button has none.
    /// </summary>
    private void RegiestTipEvent()
    {
        EventButton eventButton = btnClose.GetComponent<EventButton>();
        if (eventButton == null)
        {
            eventButton = btnClose.gameObject.AddComponent<EventButton>();
        }
        eventButton.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnTrainBack);
    }
}
