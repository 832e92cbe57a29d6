using UnityEngine;

/// <summary>
/// One quest row: title, steps done out of the total and, for a timed quest, the time left. The
/// claim button carries BtnClamText and is hidden when the row has no claim action; the goto button
/// is shown while the quest is unfinished and has a goto action. Both hand QuestId to their
/// callbacks.
/// </summary>
[AddComponentMenu("UI/Items/ItemQuestItem")]
class ItemQuestItem : ItemBase
{
    public UILabel Title;
    public UILabel Progress;
    public UILabel TimeLeft;
    public ItemButton BtnClam;
    public UILabel BtnClamLabel;
    public ItemButton BtnGoto;

    private ItemQuestItemData _data;

    public void FillData(ItemQuestItemData data)
    {
        _data = data;
        Title.text = data.Title;
        Progress.text = data.FinishedStep + "/" + data.TotalStep;
        RefreshTimeLeft();

        bool hasClam = data.BtnClamClickCallback != null;
        BtnClam.gameObject.SetActive(hasClam);
        if (hasClam)
        {
            BtnClam.SetBtnCallback(0, OnClamClick);
            if (BtnClamLabel != null)
            {
                BtnClamLabel.text = data.BtnClamText;
            }
        }
        bool hasGoto = data.BtnGotoClickCallback != null && !data.IsAllFinished;
        BtnGoto.gameObject.SetActive(hasGoto);
        if (hasGoto)
        {
            BtnGoto.SetBtnCallback(0, OnGotoClick);
        }
    }

    public int GetQuestID()
    {
        return _data == null ? 0 : (int)_data.QuestId;
    }

    private void OnClamClick(int idx)
    {
        if (_data != null && _data.BtnClamClickCallback != null)
        {
            _data.BtnClamClickCallback(_data.QuestId);
        }
    }

    private void OnGotoClick(int idx)
    {
        if (_data != null && _data.BtnGotoClickCallback != null)
        {
            _data.BtnGotoClickCallback(_data.QuestId);
        }
    }

    /// <summary>
    /// EndTimeInSec is in server seconds like TimerManager.GetSecondFromTodayDateTime; 0 means the
    /// quest has no end.
    /// </summary>
    private void RefreshTimeLeft()
    {
        if (TimeLeft == null)
        {
            return;
        }
        if (_data == null || _data.EndTimeInSec <= 0)
        {
            TimeLeft.text = string.Empty;
            return;
        }
        long left = _data.EndTimeInSec - TimerManager.GetSecondFromTodayDateTime();
        TimeLeft.text = TimerManager.GetTimeLeftBySecond(left > 0 ? left : 0);
    }

    private void Update()
    {
        RefreshTimeLeft();
    }

    public override void SetBtnEnable(bool bEnable)
    {
        BtnClam.SetClickEnable(bEnable);
        BtnGoto.SetClickEnable(bEnable);
    }
}
