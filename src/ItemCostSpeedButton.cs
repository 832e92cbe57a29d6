/// <summary>
/// Shows a finish-now button with its remaining time and cost, binds the caller's callback to it,
/// and registers a tip event on it.
/// </summary>
[UnityEngine.AddComponentMenu("UI/Items/ItemCostSpeedButton")]
class ItemCostSpeedButton : ItemBase
{
    public ItemButton btnFinishNow;
    public UILabel uiCost;
    public UILabel uiLeftTime;

    public void FillData(float time, int cost, ItemButton.OnButtonIdxPressedDelegate delCost)
    {
        uiLeftTime.text = TimerManager.SecondFormatToString((int)time);
        uiCost.text = string.Format("{0}", cost);
        btnFinishNow.SetBtnCallback(0, delCost);
        RegiestTipEvent();
    }
    /// <summary>
    /// 注册tips事件
    /// </summary>
    protected void RegiestTipEvent()
    {
        if(null != btnFinishNow)
        {
            EventButton evt = btnFinishNow.GetComponent<EventButton>();
            if(null == evt)
            {
                evt = btnFinishNow.gameObject.AddComponent<EventButton>();
            }
            evt.RegiestTipEvent(AutoGenerate.Type.TipButtonType.BtnTrainSpeed);
            btnFinishNow.SetClickEnable(EventState.Instance.GetNotFinishMakeTroops == false);
        }
    }
}
