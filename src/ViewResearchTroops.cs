/*
 * Shows a research centre's troop research list and, while an upgrade runs, a progress item with
 * an instant-finish button. OpenView stores the building and plays the open animation. From then
 * on, OnUpdate calls RefreshView every frame, so the list and the remaining time are rebuilt
 * continuously. Finishing early goes through a cost message box whose text RefreshFinishNowMsg
 * recomputes, and FinishNow recomputes the charge at confirmation.
 */
using UnityEngine;

[AddComponentMenu("UI/Views/ViewResearchTroops")]
class ViewResearchTroops : ViewBase
{
    public PanelTroopReserachList troopReserachList;
    public ItemResearchingTroop researchingTroop;

    private BuildingResearchCenter _researchCenter = null;
    /// <summary>
    /// Works out the crystal cost from the remaining research time at the moment of the click. The
    /// cost box receives FinishNow as its confirm callback and RefreshFinishNowMsg as its refresh
    /// callback.
    /// </summary>
    private void OnFinishNow(int idx)
    {
        float timeLeft = _researchCenter.LeftTime;
        int costCrystal = ResourceManager.NeedCostCrystal2Speed(timeLeft);

        MessageBoxManager.Instance.OpenMessageBoxCost(Localization.instance.Get("FINISH_UPGRADE_NOW"),
            Localization.instance.Get("ARE_YOU_SURE_FINISH_RESEARCH"),
            costCrystal + string.Empty, "Crystal",
            FinishNow, costCrystal, RefreshFinishNowMsg);
    }

    /// <summary>
    /// Reads the remaining time again instead of reusing the dialog's figure, because time passes
    /// while the box is open. It then refreshes the view immediately.
    /// </summary>
    private void FinishNow(int idx)
    {
        float timeLeft = _researchCenter.LeftTime;
        int costCrystal = ResourceManager.NeedCostCrystal2Speed(timeLeft);
        _researchCenter.SpeedResearch(timeLeft, costCrystal);
        RefreshView();
    }

    /// <summary>
    /// Recomputes the cost from the current remaining time so the open dialog shows an up-to-date
    /// price; it does nothing when no research centre is set.
    /// </summary>
    private void RefreshFinishNowMsg(MessageBoxCost messageBox)
    {
        if (_researchCenter != null)
        {
            float timeLeft = _researchCenter.LeftTime;
            int costCrystal = ResourceManager.NeedCostCrystal2Speed(timeLeft);
            messageBox.Refresh(Localization.instance.Get("FINISH_UPGRADE_NOW"),
                               Localization.instance.Get("ARE_YOU_SURE_FINISH_UPGRADE"),
                               costCrystal + string.Empty);
        }
    }

    public void OpenView(BuildingResearchCenter researchCenter)
    {
        _researchCenter = researchCenter;
        ActiveAnim();
    }

    public override void RefreshView()
    {
        base.RefreshView();
        if (_researchCenter == null)
            return;

        troopReserachList.RefreshItemsByData(Level.Instance.PlayerRole, _researchCenter);
        if (_researchCenter.IsUpgradingTroop())
        {
            // Checking activeSelf first means the active state changes only on transitions, not on
            // every frame-driven refresh.
            if (!researchingTroop.gameObject.activeSelf)
            {
                NGUITools.SetActive(researchingTroop.gameObject, true);
            }
            ItemResearchingTroopData researchingData = new ItemResearchingTroopData();
            researchingData.troopType = _researchCenter.UpgradingTroopType;
            researchingData.lv = _researchCenter.UpgradingTroopLv;
            researchingData.time = _researchCenter.LeftTime;
            researchingData.delFinishNow = OnFinishNow;
            researchingTroop.FillData(researchingData);

            // Flags the anchor adjuster under the finish button to reposition after the new data
            // is filled.
            ItemPosAnchorAdjuster adj = researchingTroop.finishNow.GetComponentInChildren<ItemPosAnchorAdjuster>();
            if (adj != null)
            {
                adj.repositionNow = true;
            }
        }
        else
        {
            if (researchingTroop.gameObject.activeSelf)
            {
                NGUITools.SetActive(researchingTroop.gameObject, false);
            }
        }
    }
    protected override void OnUpdate()
    {
        if (_researchCenter == null)
            return;

        RefreshView();
    }
}
