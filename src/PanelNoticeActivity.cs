/*
 * Builds the activity notice panel: a column of buttons where button 0 is the continuous-login
 * reward and buttons 1 to N show activity record i - 1. FillDatas destroys and recreates the
 * buttons, then selects the remembered index, falling back to 0 when it is out of range.
 * OnButtonClick switches between the reward view and the common content view, marks an activity
 * read, sets up the action button for the record's jump type and starts the remaining-time
 * display. Update counts that time down each frame, and the action button sends the queued read
 * IDs before opening the target view.
 */
using System;
using System.Collections;
using Message;
using UnityEngine;

internal class PanelNoticeActivity : ItemBase
{
    /// <summary>
    /// Values come from casting a record's JumpButtonType integer; each non-None value picks the
    /// action button's label in OnButtonClick and the view that OnJumpButtonClick opens.
    /// </summary>
    public enum NoticeButtonJumpTypeDefine
    {
        None = 0,
        ShopTreasure = 1,
        RankPlayer = 2,
        RankClan = 3,
        Task = 4,
        Stage = 5,
        Option = 6,
        RankActivity = 0x7
    }

    public UIGrid ButtonGridPanel;
    public NoticeContentItem NoticeContentItem;
    public ItemButton NoticeActiveButton;
    public GameObject NoticeActiveRemainTime;
    public UILabel RemainTimeLabel;
    public NoticeLoginReward NoticeLoginReward;
    public GameObject PanelContentCommon;
    public GameObject PanelContentReward;
    public GameObject RewardedObject;
    public GameObject VipObject;
    public UILabel VipNumber;

    /// <summary>
    /// Index of the button whose content is shown; -1 means none, so the next OnButtonClick
    /// rebuilds the content even for an index it showed before.
    /// </summary>
    private int _currentIdx = -1;
    /// <summary>
    /// Index to select on the next FillDatas: 0 is the login reward, 1 to N are activity records.
    /// It survives across OpenView calls that pass -1.
    /// </summary>
    private int _currentItemNumber;
    private NoticeButtonJumpTypeDefine _jumpType;
    /// <summary>
    /// Status flag of the selected activity; together with _beginRemainTime it gates the countdown
    /// in Update.
    /// </summary>
    private bool _status;
    private bool _beginRemainTime;
    /// <summary>
    /// End time of the selected activity from TimerManager.GetSecondFromDateTime, compared in
    /// Update against TimerManager.GetSecondFromTodayDateTime.
    /// </summary>
    private long _overTimeSeconds;

    /// <summary>
    /// Passing -1 keeps the previously selected item; any other value becomes the item to select.
    /// Resetting _currentIdx makes OnButtonClick refill the content even if the index is unchanged.
    /// </summary>
    public void OpenView(int num = 0)
    {
        if (num != -1)
        {
            _currentItemNumber = num;
        }
        _currentIdx = -1;
        _status = false;
        ButtonGridPanel.repositionNow = true;
        FillDatas();
    }

    public void FillDatas()
    {
        RemoveButtonItems();
        NoticeContentItem.ClearData();

        // Button 0 is created for the continuous-login reward before any activity button, and
        // shows its new marker until the reward is claimed.
        var newButton = GetComponentWithItem(0);
        newButton.Label.text = Localization.instance.Get("EVERYDAY_REWARD_TITLE");
        newButton.HotIcon.gameObject.SetActive(false);
        newButton.SetNewVisible(NoticeDataManager.Instance.ContinuousLoginRecord.Claimed == false);
        newButton.SetBtnCallback(0, OnButtonClick);
        // The loop runs from 1 to Count so button names match the OnButtonClick index while the
        // record is read at i - 1; with 3 records the buttons are named 0, 1, 2 and 3.
        for (var i = 1; i <= NoticeDataManager.Instance.GetActivityRecordList().Count; i++)
        {
            var item = GetComponentWithItem(i);
            item.Label.text = NoticeDataManager.Instance.GetActivityRecordList()[i - 1].ShortTitle;
            item.HotIcon.gameObject.SetActive(NoticeDataManager.Instance.GetActivityRecordList()[i - 1].Hot);
            item.SetNewVisible(NoticeDataManager.Instance.GetActivityRecordList()[i - 1].Read == false);
            item.SetBtnCallback(i, OnButtonClick);
        }

        // Resets the drag position of the rebuilt button list.
        ButtonGridPanel.GetComponent<UIDraggablePanel>().SetDragAmount(0.5f, 0f, false);

        // Indexes 0 to Count are valid because button 0 is the reward; with 2 records a stored 3
        // falls back to 0. With no records the login reward is selected.
        if (NoticeDataManager.Instance.GetActivityRecordList().Count > 0)
        {
            if (_currentItemNumber <= NoticeDataManager.Instance.GetActivityRecordList().Count)
            {
                OnButtonClick(_currentItemNumber);
            }
            else
            {
                _currentItemNumber = 0;
                OnButtonClick(_currentItemNumber);
            }
        }
        else
        {
            _currentItemNumber = 0;
            OnButtonClick(_currentItemNumber);
        }
    }

    private void OnButtonClick(int idx)
    {
        // Stored before the early return so that OpenView(-1) later reselects whichever button was
        // clicked last.
        _currentItemNumber = idx;
        if (_currentIdx == idx) { return; }
        _currentIdx = idx;
        // Index 0 shows the login-reward panel; any other index shows activity record idx - 1.
        if (idx == 0)
        {
            NoticeActiveButton.SetLabelText(Localization.instance.Get("ACHIEVEMENT_INTERFACE_CLAIM"));
            NoticeActiveButton.SetBtnCallback(0, OnRewardButtonClick);
            PanelContentCommon.SetActive(false);
            PanelContentReward.SetActive(true);
            // Button names are their indexes, so parsing the name tells which button to highlight.
            foreach (Transform child in ButtonGridPanel.transform)
            {
                var i = Int32.Parse(child.gameObject.name);
                child.gameObject.GetComponent<NoticeButtonItem>().Selected = i == idx;
            }
            NoticeContentItem.ClearData();
            NoticeActiveRemainTime.SetActive(false);
            NoticeActiveButton.gameObject.SetActive(true);

            // Blue while the reward is unclaimed, gray once it has been claimed.
            NoticeActiveButton.background.spriteName = NoticeDataManager.Instance.ContinuousLoginRecord.Claimed == false ? "BtnBlue" : "BtnGray";
            if (NoticeDataManager.Instance.ContinuousLoginRecord != null)
            {
                NoticeLoginReward.FillData(NoticeDataManager.Instance.ContinuousLoginRecord);
            }
            // A claimed reward shows the rewarded marker; otherwise the VIP crystal bonus appears
            // only while VIP time remains and the day's VipCrystal is above zero.
            if (NoticeDataManager.Instance.ContinuousLoginRecord.Claimed)
            {
                RewardedObject.SetActive(true);
                VipObject.SetActive(false);
            }
            else
            {
                VipObject.SetActive(false);
                RewardedObject.SetActive(false);
                if (VipManager.Instance.GetRemainSeconds() > 0)
                {
                    int amount;
                    // A CurrentDay at or beyond the number of BonusMap keys uses the entry at key
                    // 7; otherwise the entry for CurrentDay is used. With 7 keys, day 9 reads key
                    // 7 and day 3 reads key 3.
                    if (NoticeDataManager.Instance.ContinuousLoginRecord.CurrentDay >= NoticeDataManager.Instance.ContinuousLoginRecord.BonusMap.Keys.Count)
                    {
                        amount = NoticeDataManager.Instance.ContinuousLoginRecord.BonusMap[7].VipCrystal;
                    }
                    else
                    {
                        amount = NoticeDataManager.Instance.ContinuousLoginRecord.BonusMap[NoticeDataManager.Instance.ContinuousLoginRecord.CurrentDay].VipCrystal;
                    }

                    if (amount > 0)
                    {
                        VipNumber.text = amount.ToString();
                        VipObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            PanelContentCommon.SetActive(true);
            PanelContentReward.SetActive(false);
            foreach (Transform child in ButtonGridPanel.transform)
            {
                var i = Int32.Parse(child.gameObject.name);
                child.gameObject.GetComponent<NoticeButtonItem>().Selected = i == idx;
                if (i == idx)
                {
                    child.gameObject.GetComponent<NoticeButtonItem>().SetNewVisible(false);
                }
            }
            NoticeContentItem.ClearData();
            // The first view of an unread activity marks it read locally, queues its Id and
            // refreshes the notice button; queued IDs reach the server only through
            // SendReadStatusMessage.
            if (NoticeDataManager.Instance.GetActivityRecordList()[idx - 1].Read == false)
            {
                NoticeDataManager.Instance.GetActivityRecordList()[idx - 1].Read = true;
                NoticeDataManager.Instance.ActivityReadedRecordIds.Add(NoticeDataManager.Instance.GetActivityRecordList()[idx - 1].Id);
                NoticeDataManager.Instance.RefreshNoticeButton(false);
            }
            NoticeContentItem.FillData(NoticeDataManager.Instance.GetActivityRecordList()[idx - 1].LongTitle, NoticeDataManager.Instance.GetActivityRecordList()[idx - 1].Content);
            // Kept in a field because OnJumpButtonClick switches on _jumpType rather than on the
            // index its callback receives.
            _jumpType = (NoticeButtonJumpTypeDefine)NoticeDataManager.Instance.GetActivityRecordList()[idx - 1].JumpButtonType;
            _status = NoticeDataManager.Instance.GetActivityRecordList()[idx - 1].Status;

            if (_jumpType != NoticeButtonJumpTypeDefine.None)
            {
                NoticeActiveButton.gameObject.SetActive(true);
                switch (_jumpType)
                {
                    case NoticeButtonJumpTypeDefine.None:
                        break;
                    case NoticeButtonJumpTypeDefine.ShopTreasure:
                        NoticeActiveButton.SetLabelText(Localization.instance.Get("FUNC_SHOP"));
                        break;
                    case NoticeButtonJumpTypeDefine.RankPlayer:
                        NoticeActiveButton.SetLabelText(Localization.instance.Get("RANK_PLAYERS"));
                        break;
                    case NoticeButtonJumpTypeDefine.RankClan:
                        NoticeActiveButton.SetLabelText(Localization.instance.Get("RANK_ALLIANCES"));
                        break;
                    case NoticeButtonJumpTypeDefine.Task:
                        NoticeActiveButton.SetLabelText(Localization.instance.Get("TIME_QUEST"));
                        break;
                    case NoticeButtonJumpTypeDefine.Stage:
                        NoticeActiveButton.SetLabelText(Localization.instance.Get("BUTTON_ATTACK_TEXT"));
                        break;
                    case NoticeButtonJumpTypeDefine.Option:
                        NoticeActiveButton.SetLabelText(Localization.instance.Get("SETTING_LABEL"));
                        break;
                    case NoticeButtonJumpTypeDefine.RankActivity:
                        NoticeActiveButton.SetLabelText(Localization.instance.Get("NO_ACTIVITY_RANK"));
                        break;
                    default:
                        // A value outside the enum still shows the button, but with an empty
                        // label.
                        NoticeActiveButton.SetLabelText(string.Empty);
                        break;
                }
                NoticeActiveButton.background.spriteName = "BtnBlue";
                NoticeActiveButton.SetBtnCallback((int)_jumpType, OnJumpButtonClick);
            }
            else
            {
                NoticeActiveButton.gameObject.SetActive(false);
                NoticeActiveButton.SetBtnCallback((int)_jumpType, OnJumpButtonClick);
            }

            // Records with a true Status show a remaining-time line; the others hide it and clear
            // the label.
            if (NoticeDataManager.Instance.GetActivityRecordList()[idx - 1].Status)
            {
                NoticeActiveRemainTime.SetActive(true);
                FillRemainTime(NoticeDataManager.Instance.GetActivityRecordList()[idx - 1].ActivityStartTime, NoticeDataManager.Instance.GetActivityRecordList()[idx - 1].ActivityOverTime);
            }
            else
            {
                NoticeActiveRemainTime.SetActive(false);
                RemainTimeLabel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Compares the server-adjusted clock with the activity window: before it shows a starting-soon
    /// text, after it shows a finished text, and inside it stores the end time in seconds and lets
    /// Update show the countdown.
    /// </summary>
    private  void FillRemainTime(DateTime startTime, DateTime overTime)
    {
        var timeNow = TimerManager.GetDateTimeAdjustWithServer();

        if (DateTime.Compare(timeNow, startTime) < 0)
        {
            _beginRemainTime = false;
            RemainTimeLabel.text = Localization.instance.Get("ACTIVITY_BEGIN_SOON");
        }
        else if (DateTime.Compare(timeNow, overTime) > 0)
        {
            _beginRemainTime = false;
            RemainTimeLabel.text = Localization.instance.Get("ACTIVITY_ALREADY_FINISHED");
        }
        else
        {
            _overTimeSeconds = TimerManager.GetSecondFromDateTime(overTime);
            _beginRemainTime = true;
        }
    }

    /// <summary>
    /// Sends the claim request only while the reward is unclaimed; UnLocked stops the loading
    /// animation after 3 seconds regardless of any reply.
    /// </summary>
    private void OnRewardButtonClick(int idx)
    {
        if (NoticeDataManager.Instance.ContinuousLoginRecord.Claimed == false)
        {
            LoadManager.Instance.PlayLoadingAnim();
            StartCoroutine(UnLocked());
            var request = (CgClaimContinuousLogin) MessageFactory.NewMessage(MessageId.CM_CLAIM_CONTINUOUS_LOGIN);
            request.PlayerId = MapDataCollection.PlayerId;
            NetMessageCenter.Instance.SendMessageImmediately(request);
        }
    }

    /// <summary>
    /// Stops the loading animation after a fixed 3 second wait, with no link to the server
    /// response.
    /// </summary>
    private IEnumerator UnLocked()
    {
        yield return new WaitForSeconds(3);
        LoadManager.Instance.StopLoadingAnim();
    }

    /// <summary>
    /// Sends any queued read IDs first, then opens the view for _jumpType from the last selected
    /// record.
    /// </summary>
    private void OnJumpButtonClick(int idx)
    {
        SendReadStatusMessage();
        switch (_jumpType)
        {
            case NoticeButtonJumpTypeDefine.None:
                break;
            case NoticeButtonJumpTypeDefine.ShopTreasure:
                var viewStoreBuilding = UIManager.Instance.GetViewByType(typeof(ViewStoreBuilding)) as ViewStoreBuilding;
                if (viewStoreBuilding != null)
                {
                    viewStoreBuilding.SetStoreType(ViewStore.StoreType.Treasure);
                    viewStoreBuilding.ActiveAnim(true, false, false);
                }
                break;
            case NoticeButtonJumpTypeDefine.RankPlayer:
                var rank = UIManager.Instance.GetViewByType(typeof(ViewRank)) as ViewRank;
                // SetCurrentType takes 0 here, 1 for clans and 2 for the activity rank, choosing
                // which ranking ViewRank opens with.
                rank.SetCurrentType(0);
                rank.OpenView();
                break;
            case NoticeButtonJumpTypeDefine.RankClan:
                var rank2 = UIManager.Instance.GetViewByType(typeof(ViewRank)) as ViewRank;
                rank2.SetCurrentType(1);
                rank2.OpenView();
                break;
            case NoticeButtonJumpTypeDefine.Task:
                var viewQuest = UIManager.Instance.GetViewByType(typeof(ViewQuest)) as ViewQuest;
                viewQuest.OpenView(ViewQuest.OpenType.TimeQuest);
                break;
            case NoticeButtonJumpTypeDefine.Stage:
                // The stage jump needs the player to have an army; otherwise a red screen text is
                // shown and no view opens.
                if (!Level.Instance.PlayerRole.HasArmy())
                {
                    LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("MESSAGE_TRAIN_UNIT_FIRST"), LeTextAnimatorManager.Red, false, 0f);
                    return;
                }
                UIManager.Instance.EnterView(typeof(ViewStageMenu));
                break;
            case NoticeButtonJumpTypeDefine.Option:
                // PlatformManager.ShowThirdPlatformOption decides which of the two option views
                // opens.
                if (PlatformManager.ShowThirdPlatformOption)
                {
                    var viewOptionThirdPlatform = UIManager.Instance.GetViewByType(typeof(ViewOptionThirdPlatform)) as ViewOptionThirdPlatform;
                    viewOptionThirdPlatform.OpenView();
                }
                else
                {
                    var view = UIManager.Instance.GetViewByType(typeof(ViewOptionMyPlaytform)) as ViewOptionMyPlaytform;
                    view.OpenView();
                }
                break;
            case NoticeButtonJumpTypeDefine.RankActivity:
                var rank3 = UIManager.Instance.GetViewByType(typeof(ViewRank)) as ViewRank;
                rank3.SetCurrentType(2);
                rank3.OpenView();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Loads and instantiates the button prefab under the grid, named with its index so
    /// OnButtonClick can parse it back. Scale and position are reset because assigning
    /// transform.parent keeps world values.
    /// </summary>
    private NoticeButtonItem GetComponentWithItem(int idx)
    {
        var tempItem = Instantiate(Resources.Load("ui/Notice/NoticeButtonItem")) as GameObject;
        tempItem.name = idx.ToString(string.Empty);
        tempItem.transform.parent = ButtonGridPanel.transform;
        tempItem.transform.localScale = new Vector3(1, 1, 1);
        tempItem.transform.localPosition = new Vector3(0, 0, -2);
        var bufferItem = tempItem.GetComponent<NoticeButtonItem>();
        return bufferItem;
    }

    /// <summary>
    /// Each child is detached before Destroy, which only takes effect at frame end; without
    /// detaching, childCount would stay above zero and the while loop would not end.
    /// </summary>
    private void RemoveButtonItems()
    {
        while (ButtonGridPanel.transform.childCount > 0)
        {
            foreach (Transform child in ButtonGridPanel.transform)
            {
                child.parent = null;
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Counts down only while the selected activity's Status is true and FillRemainTime found it in
    /// progress; when the time reaches zero it shows the finished text and stops.
    /// </summary>
    private void Update()
    {
        if (_status && _beginRemainTime)
        {
            // With _overTimeSeconds at 3600 and the current value at 3000, 600 seconds remain and
            // are formatted by GetTimeLeftBySecond.
            long leftTime = _overTimeSeconds - TimerManager.GetSecondFromTodayDateTime();
            if (leftTime> 0)
            {
                 RemainTimeLabel.text = TimerManager.GetTimeLeftBySecond(leftTime, 2);
            }
            else
            {
                _beginRemainTime = false;
                RemainTimeLabel.text = Localization.instance.Get("ACTIVITY_ALREADY_FINISHED");
            }
        }
    }

    /// <summary>
    /// Sends the queued notification and activity read IDs as two separate messages, each only when
    /// its list exists and is not empty.
    /// </summary>
    private void SendReadStatusMessage()
    {
        if (NoticeDataManager.Instance.NotificationReadedRecordIds != null && NoticeDataManager.Instance.NotificationReadedRecordIds.Count > 0)
        {
            var request = (CgMarkNoticeRead)MessageFactory.NewMessage(MessageId.CM_MARK_NOTICE_READ);
            request.ReadArray = NoticeDataManager.Instance.NotificationReadedRecordIds.ToArray();
            request.PlayerId = MapDataCollection.PlayerId;
            NetMessageCenter.Instance.SendMessageImmediately(request);
        }

        if (NoticeDataManager.Instance.ActivityReadedRecordIds != null && NoticeDataManager.Instance.ActivityReadedRecordIds.Count > 0)
        {
            var request = (CgMarkActivityNoticeRead)MessageFactory.NewMessage(MessageId.CM_MARK_ACTIVITY_NOTICE_READ);
            request.ReadArray = NoticeDataManager.Instance.ActivityReadedRecordIds.ToArray();
            request.PlayerId = MapDataCollection.PlayerId;
            NetMessageCenter.Instance.SendMessageImmediately(request);
        }
    }
}
