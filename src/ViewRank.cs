/*
 * Ranking screen with three tabs (player, clan and activity). Each tab has its own list panel and
 * banner, and a shared clan details panel is opened by messages from the lists. Tab buttons report
 * their TabType value to OnTabChanged, which refuses to leave a tab while that tab's data or the
 * details panel is still loading. RefreshView shows the current tab. The first time a tab is shown
 * after the view is enabled, its panel is hidden, marked as waiting and reloaded after a short
 * delay, and later visits reuse the loaded panel. While a message-opened details panel is up, the
 * return button leads back to the tab list.
 */
using System;
using UnityEngine;

/// <summary>
/// Function:Rank view
/// </summary>
class ViewRank : ViewBase
{
    public ItemButton TabRankClan;
    public ItemButton TabRankPlayer;
    public ItemButton TabRankActivity;

    public PanelRankClan PanelRankClan;
    public PanelRankPlayer PanelRankPlayer;
    public PanelRankActivity PanelRankActivity;

    public PanelClanDetails PanelClanDetails;

    public ADInfomation ClanAD;

    public ADInfomation PlayerAD;

    public ADInfomation ActicityAD;

    public PanelRankPlayerPopupMenu PanelRankPlayerPopupMenu;

    /// <summary>
    /// Starts as RankPlayer, the enum's first value, until a tab is clicked or SetCurrentType sets
    /// it.
    /// </summary>
    private TabType _currentTab;

    /// <summary>
    /// Rooms for optimization should recalculate this mark after re-entering the rankings view after turbulence the data.
    /// So the player will get the latest data.
    /// </summary>
    private readonly bool[] _forceRefresh = new[] {true, true, true};

    /// <summary>
    /// Values double as indices into _forceRefresh (player 0, clan 1, activity 2) and as button
    /// callback indices, so their order and count must match the three-entry flag array.
    /// </summary>
    enum TabType
    {
        RankPlayer,
        RankClan,
        RankActivity,
    }

    protected override void Init()
    {
        base.Init();
        // The callback index is the tab's enum value, which OnTabChanged casts back.
        TabRankClan.SetBtnCallback((int)ViewRank.TabType.RankClan, OnTabChanged);
        TabRankPlayer.SetBtnCallback((int)ViewRank.TabType.RankPlayer, OnTabChanged);
        TabRankActivity.SetBtnCallback((int)ViewRank.TabType.RankActivity, OnTabChanged);
        // The player and activity panels share the one popup menu held by this view.
        this.PanelRankPlayer.PanelRankPlayerPopupMenu = this.PanelRankPlayerPopupMenu;
        this.PanelRankActivity.PanelRankPlayerPopupMenu = this.PanelRankPlayerPopupMenu;
    }

    void OnTabChanged(int idx)
    {
        var type = (ViewRank.TabType) idx;
        if (_currentTab != type)
        {
            // The check is on the tab being left, not the one clicked; re-clicking the current tab
            // skips it and just refreshes.
            if (!CanChangeTab(_currentTab))
            {
                SetTabSelected(_currentTab); // When forbid changing, reset back to current tab.

                return;
            }
        }

        _currentTab = type;
        RefreshView();
    } 


    /// <summary>
    /// In some situation, change from tab need to be forbid. Such as loading data.
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    bool CanChangeTab(TabType type)
    {
        switch (type)
        {
            case TabType.RankPlayer:
                // Leaving a tab is blocked while its list or the details panel is waiting for
                // data. The activity tab checks only the details panel.
                return !PanelRankPlayer.IsWaitForData && !PanelClanDetails.IsWaitForData;

            case TabType.RankClan:
                return !PanelRankClan.IsWaitForData && !PanelClanDetails.IsWaitForData;

            case TabType.RankActivity:
                return !PanelClanDetails.IsWaitForData;

            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    void SetTabSelected(TabType type)
    {
        ItemButton targetTab = null;
        switch (type)
        {
            case TabType.RankPlayer:
                targetTab = TabRankPlayer;
                break;

            case TabType.RankClan:
                targetTab = TabRankClan;
                break;

            case TabType.RankActivity:
                targetTab = TabRankActivity;
                break;

            default:
                throw new ArgumentOutOfRangeException("type");
        }

        if (targetTab != null)
        {
            // Only a tab button carrying a UICheckbox gets re-checked; otherwise nothing changes.
            var isTarget = targetTab.gameObject.GetComponent<UICheckbox>();
            if (isTarget)
            {
                isTarget.isChecked = true;
            }
        }
    }

    /// <summary>
    /// Reads a tab's flag and clears it in one step, so only the first RefreshView of that tab
    /// after ResetForce sees true. For example, after enabling, opening the clan tab returns true
    /// and fetches data, while switching away and back returns false and reuses the panel.
    /// </summary>
    bool GetRefreshForceAndSetToFalse(TabType type)
    {
        int idx = (int)type;
        // The assert catches an enum value beyond the three flags.
        DebugLog.Assert(idx < _forceRefresh.Length);
        var result = _forceRefresh[idx];

        _forceRefresh[idx] = false;
        return result;
    }

    /// <summary>
    /// Reset the _forceRefresh mark.
    /// </summary>
    void ResetForce()
    {
        // Sets every flag back to true. OnEnable and OnDisable both call this, so each time the
        // view opens, every tab reloads on its first visit.
        for (int i = _forceRefresh.Length - 1; i >= 0; --i)
        {
            _forceRefresh[i] = true;
        }
    }


    public void OpenView()
    {
        ActiveAnim(true);
    }

    public override void RefreshView()
    {
        base.RefreshView();
        // The activity tab is titled with the current dynamic rank, or a localized placeholder
        // when there is none.
        TabRankActivity.SetLabelText(RankManager.Instance.HasDynamicRank ? RankManager.Instance.DynamicRankTitle : Localization.instance.Get("NO_ACTIVITY_RANK"));

        // Every refresh returns to list mode by hiding the return button and closing the details
        // panel, which is how ReturnView leaves details.
        btnReturn.SetBtnCallback(0, ReturnView);
        btnReturn.gameObject.SetActive(false);
        NGUITools.SetActive(PanelClanDetails.gameObject, false);

        switch(_currentTab)
        {
            case TabType.RankClan:
                 bool forceRankClan = GetRefreshForceAndSetToFalse(_currentTab);

                if (forceRankClan)
                {
                    // On a forced refresh the panel is hidden and flagged as waiting before
                    // DelayRefresh starts its reload. While set, the flag also blocks tab changes
                    // through CanChangeTab.
                    PanelRankClan.gameObject.SetActive(false);
                    PanelRankClan.IsWaitForData = true;
                    StartCoroutine(DelayRefresh(_currentTab));
                }
                else
                {
                    PanelRankClan.gameObject.SetActive(true);
                }

                PanelRankActivity.gameObject.SetActive(false);
                PanelRankPlayer.gameObject.SetActive(false);

                ClanAD.gameObject.SetActive(true);
                ClanAD.FillData(NoticeDataManager.NoticeAdTypeDefine.RankClan);
                PlayerAD.gameObject.SetActive(false);
                ActicityAD.gameObject.SetActive(false);
                break;
            case TabType.RankPlayer:
                bool forceRankPlayer = GetRefreshForceAndSetToFalse(_currentTab);
                if (forceRankPlayer)
                {
                    PanelRankPlayer.gameObject.SetActive(false);
                    PanelRankPlayer.IsWaitForData = true;
                    StartCoroutine(DelayRefresh(_currentTab));
                }
                else
                {
                    PanelRankPlayer.gameObject.SetActive(true);
                }

                PanelRankActivity.gameObject.SetActive(false);
                PanelRankClan.gameObject.SetActive(false);

                PlayerAD.gameObject.SetActive(true);
                PlayerAD.FillData(NoticeDataManager.NoticeAdTypeDefine.RankPlayer);

                ClanAD.gameObject.SetActive(false);
                ActicityAD.gameObject.SetActive(false);
                break;
            case TabType.RankActivity:
                bool forceActivity = GetRefreshForceAndSetToFalse(_currentTab);
                if (forceActivity)
                {
                    PanelRankActivity.gameObject.SetActive(false);
                    PanelRankActivity.IsWaitForData = true;
                    StartCoroutine(DelayRefresh(_currentTab));
                }
                else
                {
                    PanelRankActivity.gameObject.SetActive(true);
                }

                PanelRankClan.gameObject.SetActive(false);
                PanelRankPlayer.gameObject.SetActive(false);

                ClanAD.gameObject.SetActive(false);
                PlayerAD.gameObject.SetActive(false);
                // The activity banner is shown and filled only when a dynamic rank exists.
                ActicityAD.gameObject.SetActive(RankManager.Instance.HasDynamicRank);
                if (RankManager.Instance.HasDynamicRank)
                {
                    ActicityAD.FillData(NoticeDataManager.NoticeAdTypeDefine.RankActivity);
                }
                break;
          
            default:
                // A value outside the three tabs, possible because OnTabChanged and SetCurrentType
                // cast any int, throws here.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// The server is processing data, sending it to the client takes up some time.
    /// If we request data multiple times in a short time, the server return null data.
    /// </summary>
    /// <returns>Coroutine object.</returns>
    System.Collections.IEnumerator DelayRefresh(TabType type)
    {
        // Each reload waits 0.3 seconds, then forces the panel's Refresh. An unknown type does
        // nothing after the wait.
        yield return new WaitForSeconds(0.3f);

        switch (type)
        {
            case TabType.RankPlayer:
                PanelRankPlayer.Refresh(true);
                break;
            case TabType.RankClan:
                PanelRankClan.Refresh(true);
                break;
            case TabType.RankActivity:
                PanelRankActivity.Refresh(true);
                break;
        }
    }

    protected override void ReturnView(int idx)
    {
        // While clan details are open, the return button rebuilds the current tab instead of
        // leaving. The tab's flag is already cleared, so nothing is refetched.
        if (PanelClanDetails.gameObject.activeSelf)
        {
            RefreshView();
        }
        else
        {
            base.ReturnView(idx);
        }
    }

    void OnEnable()
    {
        // Listeners exist only while the GameObject is enabled, so rank and clan messages sent
        // while the view is inactive are not handled here.
        MsgCenter.GUICenter.AddListener(new OnMsgDelegate(this.OnMsg), MsgInternalDefine.UIRank);
        MsgCenter.GUICenter.AddListener(new OnMsgDelegate(this.OnClanMsg), MsgInternalDefine.UIClan);

        ResetForce();
    }

    void OnDisable()
    {
        MsgCenter.GUICenter.RemoveListener(new OnMsgDelegate(this.OnMsg), MsgInternalDefine.UIRank);
        MsgCenter.GUICenter.RemoveListener(new OnMsgDelegate(this.OnClanMsg), MsgInternalDefine.UIClan);
        ResetForce();
    }

    private void OnClanMsg(MsgBase msg)
    {
        // Can't trigger message during exiting game. 
        if(this == null)
        {
            return;
        }

        // Only UIClanMsg is handled, and the details case also requires a ClanInfoMacro body;
        // otherwise nothing changes.
        if (msg is UIClanMsg)
        {
            var msgClan = msg as UIClanMsg;
            switch (msgClan.msgType)
            {
                case MsgUIClanDefine.ViewClanDetail:
                {
                    var body = msgClan.msgBody as Message.ClanInfoMacro;
                    if (body != null)
                    {
                        // Switches to details mode: lists and banners are hidden and the return
                        // button is shown, so ReturnView can restore the tab.
                        btnReturn.gameObject.SetActive(true);
                        PanelRankPlayer.gameObject.SetActive(false);
                        PanelRankClan.gameObject.SetActive(false);
                        ClanAD.gameObject.SetActive(false);
                        PlayerAD.gameObject.SetActive(false);
                        ActicityAD.gameObject.SetActive(false);
                        PanelRankActivity.gameObject.SetActive(false);
                        PanelClanDetails.RefreshClan(body);
                    }
                }
                    break;
                case MsgUIClanDefine.OperationResult:
                {
                        // A successful join, direct or by invitation, leaves the rank view for
                        // ViewInterface. Failed results and other operations are ignored.
                        var result = (UIClanMsg.OperationResult) msgClan.msgBody;
                        if(result.Result)
                        {
                            if (result.Operation == ClanMailMessageType.JoinIn ||
                                result.Operation == ClanMailMessageType.JoinInBeinvited)
                            {
                                UIManager.Instance.GotoView(typeof(ViewInterface), true); 
                            } 
                        }
                }
                break;
            }
        }
    }

    void OnMsg(MsgBase msg)
    {
        // Can't trigger message during exiting game. 
        if(this == null)
        {
            return;
        }

        if (msg is UIRankMsg)
        {
            switch ((msg as UIRankMsg).msgType)
            {
                case MsgUIRankDefine.ViewClanDetail:
                    // A row opens details in one of three ways: a clan row by alliance id, or a
                    // player or activity-player row by player id. Any other body type is ignored.
                    if((msg as UIRankMsg).msgBody is Message.AllianceRankingsMacro)
                    {
                        var body = (msg as UIRankMsg).msgBody as Message.AllianceRankingsMacro;

                        btnReturn.gameObject.SetActive(true);
                        PanelRankPlayer.gameObject.SetActive(false);
                        PanelRankClan.gameObject.SetActive(false);
                        PanelRankActivity.gameObject.SetActive(false);
                        PanelClanDetails.RefreshByClanId(body.AllianceId);
                        ClanAD.gameObject.SetActive(false);
                        PlayerAD.gameObject.SetActive(false);
                        ActicityAD.gameObject.SetActive(false);
                    }
                    else if((msg as UIRankMsg).msgBody is Message.PlayerRankingsMacro)
                    {
                        var body = (msg as UIRankMsg).msgBody as Message.PlayerRankingsMacro;

                        btnReturn.gameObject.SetActive(true);
                        PanelRankPlayer.gameObject.SetActive(false);
                        PanelRankClan.gameObject.SetActive(false);
                        PanelRankActivity.gameObject.SetActive(false);
                        PanelClanDetails.RefreshByPlayerId(body.PlayerId);
                        ClanAD.gameObject.SetActive(false);
                        PlayerAD.gameObject.SetActive(false);
                        ActicityAD.gameObject.SetActive(false);
                    }
                    else if ((msg as UIRankMsg).msgBody is Message.ActivityPlayerRankingsMacro)
                    {
                        var body = (msg as UIRankMsg).msgBody as Message.ActivityPlayerRankingsMacro;
                        btnReturn.gameObject.SetActive(true);
                        PanelRankPlayer.gameObject.SetActive(false);
                        PanelRankClan.gameObject.SetActive(false);
                        PanelRankActivity.gameObject.SetActive(false);
                        PanelClanDetails.RefreshByPlayerId(body.PlayerId);
                        ClanAD.gameObject.SetActive(false);
                        PlayerAD.gameObject.SetActive(false);
                        ActicityAD.gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the tab and checkbox states directly, without CanChangeTab or RefreshView. idx uses
    /// TabType numbering, so 1 selects the clan tab. Every tab button must carry a UICheckbox,
    /// since these lookups are dereferenced without a null check.
    /// </summary>
    public  void SetCurrentType(int idx)
    {
        var type = (ViewRank.TabType)idx;
        _currentTab = type;
        switch (_currentTab)
        {
            case TabType.RankPlayer:
                 TabRankClan.gameObject.GetComponent<UICheckbox>().isChecked = false;
                 TabRankActivity.gameObject.GetComponent<UICheckbox>().isChecked = false;
                 TabRankPlayer.gameObject.GetComponent<UICheckbox>().isChecked = true;
                break;
            case TabType.RankClan:
                TabRankPlayer.gameObject.GetComponent<UICheckbox>().isChecked = false;
                 TabRankActivity.gameObject.GetComponent<UICheckbox>().isChecked = false;
                 TabRankClan.gameObject.GetComponent<UICheckbox>().isChecked = true;
                break;
            case TabType.RankActivity:
                TabRankPlayer.gameObject.GetComponent<UICheckbox>().isChecked = false;
                TabRankClan.gameObject.GetComponent<UICheckbox>().isChecked = false;
                TabRankActivity.gameObject.GetComponent<UICheckbox>().isChecked = true;
                break;
            default:
                // When an unknown idx throws here, _currentTab already holds that value.
                throw new ArgumentOutOfRangeException("type");
        }
    }
}
