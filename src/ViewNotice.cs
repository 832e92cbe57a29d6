/*
 * Runs the notice screen with three tabs (activity, notification, reward), each backed by its own
 * panel, plus a "new" badge per tab driven by NoticeDataManager read flags. OpenView clears the
 * two lists of read record ids, and CloseView sends whatever ids are then in them to the server as
 * two mark-read messages. Each refresh first drops expired reward records, then shows the panel
 * for the current tab, or once jumps to the activity tab. A notice change message redraws the
 * badges and the current panel.
 */
using System;
using AutoGenerate.Type;
using Message;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Views/ViewNotice")]
class ViewNotice : ViewBase
{

    /// <summary>
    /// The values double as the button callback indices set in Init.
    /// </summary>
    enum TabType
    {
        Activity, 
        Notification,
        Reward,
    }

    public ItemButton TabActivity, TabNotification, TabReward;
    public PanelNoticeActivity PanelNoticeActivity;
    public PanelNoticeNotification PanelNoticeNotification;
    public PanelNoticeReward PanelNoticeReward;
    public NoticeNewButton ActivityNewButton, NotificationNewButton, RewardNewButton;
    TabType _currentTab;
    /// <summary>
    /// A one-shot flag set by OpenView; RefreshView consumes and clears it.
    /// </summary>
    private bool _isJumpToActivity;

    public void OpenView(bool isJumpToActivity = false)
    {
        _isJumpToActivity = isJumpToActivity;
        ActiveAnim();
        // The read id lists are cleared on each opening, so CloseView reports only ids added since
        // this opening.
        NoticeDataManager.Instance.NotificationReadedRecordIds.Clear();
        NoticeDataManager.Instance.ActivityReadedRecordIds.Clear();
    }

    protected override void Awake()
    {
        base.Awake();
        // The listener is added in Awake rather than on enable.
        MsgCenter.GUICenter.AddListener(OnGUIMessage, MsgInternalDefine.UI);
    }

    private void OnGUIMessage(MsgBase note)
    {
        // Unity's overloaded null check catches a destroyed view, so late messages are ignored.
        if (this == null)
        {
            return;
        }

        var msgUi = note as MsgUI;
        if (msgUi != null && msgUi.msgType == MsgUIDefine.onNoticeMessageChanged)
        {
            // Badges are redrawn first, then only the current tab's panel is reopened. Activity
            // and notification panels get -1 here, whereas RefreshView passes 0.
            RefreshButtonReadStatus();
            switch (_currentTab)
            {
                case TabType.Activity:
                    PanelNoticeActivity.OpenView(-1);
                    break;
                case TabType.Notification:
                    PanelNoticeNotification.OpenView(-1);
                    break;
                case TabType.Reward:
                    PanelNoticeReward.OpenView();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public override void RefreshView()
    {
        base.RefreshView();
        // Expired rewards are pruned on every refresh, before any panel is opened.
        CheckRewardForDelete();
        if (_isJumpToActivity == true)
        {
            // The jump is used once. The flag is cleared, the Activity tab is checked and its
            // panel opened with 1, while _currentTab keeps its value.
            _isJumpToActivity = false;
            SetTabSelected(TabType.Activity);
            PanelNoticeNotification.gameObject.SetActive(false);
            PanelNoticeReward.gameObject.SetActive(false);
            PanelNoticeActivity.gameObject.SetActive(true);
            PanelNoticeActivity.OpenView(1);
        }
        else
        {
            SetTabSelected(_currentTab);
            // Each branch hides the other two panels before showing and opening the chosen one.
            switch (_currentTab)
            {
                case TabType.Activity:
                    PanelNoticeNotification.gameObject.SetActive(false);
                    PanelNoticeReward.gameObject.SetActive(false);
                    PanelNoticeActivity.gameObject.SetActive(true);
                    PanelNoticeActivity.OpenView(0);
                    break;
                case TabType.Notification:
                    PanelNoticeActivity.gameObject.SetActive(false);
                    PanelNoticeReward.gameObject.SetActive(false);
                    PanelNoticeNotification.gameObject.SetActive(true);
                    PanelNoticeNotification.OpenView(0);
                    break;
                case TabType.Reward:
                    PanelNoticeActivity.gameObject.SetActive(false);
                    PanelNoticeNotification.gameObject.SetActive(false);
                    PanelNoticeReward.gameObject.SetActive(true);
                    PanelNoticeReward.OpenView();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        RefreshButtonReadStatus();
    }

    private void CheckRewardForDelete()
    {
        List<ActivityBonusRecord> rewardList = NoticeDataManager.Instance.GetActivityBonusRecordList();
        DateTime now = TimerManager.GetDateTimeAdjustWithServer();
        // A record is removed when its OverTime is earlier than the server-adjusted now: OverTime
        // 10:00 with now 10:05 is removed, while OverTime equal to now is kept. The notice button
        // is refreshed only when at least one record was removed.
        int count = rewardList.RemoveAll(record => record.OverTime.CompareTo(now) < 0);
        if(count > 0)
        {
            NoticeDataManager.Instance.RefreshNoticeButton(false);
        }
    }

    public void RefreshButtonReadStatus()
    {
        // A tab's badge is visible when its read status is false.
        ActivityNewButton.SetNewVisible(!NoticeDataManager.Instance.NoticeReadStatus.ActivityReadStatus);
        NotificationNewButton.SetNewVisible(!NoticeDataManager.Instance.NoticeReadStatus.NotificationReadStatus);
        RewardNewButton.SetNewVisible(!NoticeDataManager.Instance.NoticeReadStatus.RewardReadStatus);
    }

    protected override void Init()
    {
        base.Init();
        // Activity is the default tab. It is set only in Init, so later openings keep the last
        // chosen tab.
        _currentTab = TabType.Activity;
        TabActivity.SetBtnCallback((int)TabType.Activity, OnTabChanged);
        TabNotification.SetBtnCallback((int)TabType.Notification, OnTabChanged);
        TabReward.SetBtnCallback((int)TabType.Reward, OnTabChanged);
    }

    void OnTabChanged(int idx)
    {
        var newTab = (TabType)idx;
        // Reselecting the current tab does nothing. A change checks the new tab, stores it, then
        // refreshes.
        if (_currentTab != newTab)
        {
            SetTabSelected(newTab);
            _currentTab = newTab;
            RefreshView();
        }
    }

    private void SetTabSelected(TabType type)
    {
        ItemButton targetTab = null;
        switch (type)
        {
            case TabType.Activity:
                targetTab = TabActivity;
                break;
            case TabType.Notification:
                targetTab = TabNotification;
                break;
            case TabType.Reward:
                targetTab = TabReward;
                break;
            default:
                // Only the three enum values map to buttons; any other value throws before a
                // checkbox is touched.
                throw new ArgumentOutOfRangeException("type");
        }
        if (targetTab != null)
        {
            // The tab's UICheckbox is checked if the button has one; a button without it is
            // skipped.
            UICheckbox chk = targetTab.gameObject.GetComponent<UICheckbox>();
            if (chk)
            {
                chk.isChecked = true;
            }
        }
    }

    protected override void CloseView(int idx)
    {
        base.CloseView(idx);
        // Each non-empty list becomes its own message carrying the player id, sent immediately
        // after the base close. The lists are not cleared here but on the next OpenView.
        if (NoticeDataManager.Instance.NotificationReadedRecordIds!= null && NoticeDataManager.Instance.NotificationReadedRecordIds.Count > 0)
        {
            CgMarkNoticeRead message = (CgMarkNoticeRead)MessageFactory.NewMessage(MessageType.CG_MARK_NOTICE_READ);
            message.ReadArray = NoticeDataManager.Instance.NotificationReadedRecordIds.ToArray();
            message.PlayerId = MapDataCollection.PlayerId;
            NetMessageCenter.Instance.SendMessageImmediately(message);
        }
        if (NoticeDataManager.Instance.ActivityReadedRecordIds != null && NoticeDataManager.Instance.ActivityReadedRecordIds.Count > 0)
        {
            CgMarkActivityNoticeRead message = (CgMarkActivityNoticeRead)MessageFactory.NewMessage(MessageType.CG_MARK_ACTIVITY_NOTICE_READ);
            message.ReadArray = NoticeDataManager.Instance.ActivityReadedRecordIds.ToArray();
            message.PlayerId = MapDataCollection.PlayerId;
            NetMessageCenter.Instance.SendMessageImmediately(message);
        }
    }
}
