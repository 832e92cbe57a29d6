/*
 * Runs the message center screen with four tabs (battle log, clan events, clan chat, invitations),
 * showing one panel per tab and unread counters on the tab buttons. Unread counts live in a static
 * array. AddCountToType raises a tab's count only when the view is hidden or on another tab, and
 * showing a tab in RefreshView clears its count; each change broadcasts onReceivedNewClanMessage.
 * Clan membership and invite visibility decide which tab buttons and counters appear. Clan refresh
 * messages are coalesced into one delayed redraw through a coroutine guarded by _needRefresh.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("UI/Views/ViewBuildingInfo")]
class ViewMsgCenter : ViewBase
{
    /// <summary>
    /// The values double as button callback indices and as indices into newMessageCount, so their
    /// order ties the buttons, the checkboxes and the counters together.
    /// </summary>
    public enum StateType
    {
        BattleLog,
        ClanEvent,
        ClanChat,
        Invite,
    }

    public ItemButton btnBattleLog;
    public ItemButton btnClanEvent;
    public ItemButton btnClanChat;
    public ItemButton btnInvite;
    public ItemInfoCount CountClan;
    public ItemInfoCount CountChat;
    public ItemInfoCount CountInvite;

    public PanelMsgBattleLogInfo panelBattleLogList;
    public PanelClanEvent PanelClanEvent;
    public PanelClanChat PanelClanChat;
    public PanelNoClanMsg PanelNoClanMsg;
    public PanelInviteList PanelInviteList;
    public UILabel noBattleLogTips;
    
    StateType _state;
    /// <summary>
    /// Filled in Init from each tab button's UICheckbox; a null button gets no entry.
    /// </summary>
    readonly Dictionary<StateType, UICheckbox> _checkboxes = new Dictionary<StateType, UICheckbox>(); 
    /// <summary>
    /// True while a delayed refresh is pending; further clan refresh messages during the wait are
    /// dropped.
    /// </summary>
    bool _needRefresh;

    private void InitCheckBoxs()
    {
        if (btnBattleLog != null)
        {
            var chk = btnBattleLog.GetComponent<UICheckbox>();
            _checkboxes[StateType.BattleLog] = chk;
        }

        if (btnClanEvent != null)
        {
            var chk = btnClanEvent.GetComponent<UICheckbox>();
            _checkboxes[StateType.ClanEvent] = chk;
        }

        if (btnClanChat != null)
        {
            var chk = btnClanChat.GetComponent<UICheckbox>();
            _checkboxes[StateType.ClanChat] = chk;
        }

        if (btnInvite != null)
        {
            var chk = btnInvite.GetComponent<UICheckbox>();
            _checkboxes[StateType.Invite] = chk;
        }
    }

    /// <summary>
    /// Holds one counter per StateType, sized from the enum's name count (four). It is static, so
    /// counts persist while the view is closed.
    /// </summary>
    static int[] newMessageCount = new int[Enum.GetNames(typeof(StateType)).Length];

    public static int GetNewMessageCountByType(StateType type)
    {
        return newMessageCount[(int)type];
    }

    public static void SetCleanByType(StateType type)
    {
        newMessageCount[(int)type] = 0;
        //刷新按钮显示
        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onReceivedNewClanMessage));
    }

    public static void AddCountToType(StateType type, int count = 1)
    {
        ViewMsgCenter viewInstance = UIManager.Instance.GetViewByType(typeof (ViewMsgCenter)) as ViewMsgCenter;
        // Counting happens only when the view instance exists and is either hidden or showing
        // another tab. For example, a chat message arriving while ClanChat is open adds nothing,
        // while the same message with BattleLog open adds 1. If no view instance is found, nothing
        // is counted.
        if (viewInstance != null && (!viewInstance.gameObject.activeSelf || viewInstance.GetAcitveTab() != type))
        {
            newMessageCount[(int) type] += count;
            //刷新按钮显示
            MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onReceivedNewClanMessage));
        }
    }

    public static int GetTotalNewMessageCount()
    {
        int res = 0;
        // Sums all counters, but Invite is added only when the player can see invites. For
        // example, counts {2,0,3,5} without invite access total 5.
        for (int i = 0; i < newMessageCount.Length; i++)
        {
            if (i == (int) StateType.Invite)
            {
                if (!Level.Instance.PlayerRole.ClanManager.CanSeeInvite())
                {
                    //看不到就不给计数了
                    continue;
                }
            }

            res += newMessageCount[i];
        }

        return res;
    }

    protected override void Init()
    {
        base.Init();

        btnBattleLog.SetBtnCallback((int) StateType.BattleLog, OnTab);
		btnClanEvent.SetBtnCallback((int) StateType.ClanEvent, OnTab);
		btnClanChat.SetBtnCallback((int) StateType.ClanChat, OnTab);
		btnInvite.SetBtnCallback((int) StateType.Invite, OnTab);

        // Runs after the callbacks are set. RefreshView later indexes _checkboxes by the current
        // tab.
        InitCheckBoxs();
    }

    protected override void ReturnView(int idx)
    {
        base.ReturnView(idx);
        //ReciveMsg所在界面已退出，不再处理聊天消息
        MsgTools.Instance.StopWaite();
    }

    protected override void CloseView(int idx)
    {
        base.CloseView(idx);
        //ReciveMsg所在界面已退出，不再处理聊天消息
        MsgTools.Instance.StopWaite();
    }


    void OnTab(int idx)
    {
        var newState = (StateType) idx;
        // Clicking the active tab does nothing. A different tab triggers a full RefreshView, which
        // also clears that tab's unread count.
        if (_state != newState)
        {
            _state = newState;
            RefreshView();
        }
    }


    public void OpenView(int idx = -1)
    {
        // A negative idx, the default, keeps the last tab, since _state survives between openings.
        if (idx >= 0)
        {
            StateType tab = (StateType)idx;
            _state = tab;
        }

        ActiveAnim();
       
        // The two donate troop lists are hidden on every opening, after ActiveAnim has been
        // called.
        PanelClanEvent.PanelClanMsgTable.DonateTroopLog.DeActive();
        PanelClanEvent.PanelClanMsgTable.donateTroopList.DeActive();
    }

    public StateType GetAcitveTab()
    {
        return _state;
    }

    public override void RefreshView()
    {
        base.RefreshView();
        // Checks the current tab's box so the tab bar matches _state, including when _state was
        // set from code rather than a click.
        if (_checkboxes[_state] != null)
        {
            _checkboxes[_state].isChecked = true;
        }

        //部分界面隐藏

        PanelInviteList.DeActive();
        // Every panel is hidden first, so only the one chosen in the switch below ends up active.
        panelBattleLogList.DeActive();
        PanelClanEvent.DeActive();
        PanelClanChat.DeActive();
        PanelNoClanMsg.DeActive();

        //隐藏聊天室按钮
        BuildingBase buildingByType = Level.Instance.PlayerRole.GetBuildingByType(3);        
        // The chat button is hidden if the player has no building of type 3 or its level is 0 or
        // below. It is not turned back on here.
        if (buildingByType == null || buildingByType.BuildingLevel <= 0)
        {
            btnClanChat.gameObject.SetActive(false);
        }

        //联盟界面显示
        btnClanEvent.SetLabelText(Level.Instance.PlayerRole.ClanManager.HasClan() ? Localization.instance.Get("ALLIANCE_MESSAGE") : Localization.instance.Get("MESSAGE_ALLIANCE"));

        // Showing a tab counts as reading it: its counter is zeroed and the update is broadcast
        // before the counters below are drawn.
        SetCleanByType(_state);

        CountChat.SetInfo(GetNewMessageCountByType(StateType.ClanChat), false);
        CountClan.SetInfo(GetNewMessageCountByType(StateType.ClanEvent), true);
        CountInvite.SetInfo(GetNewMessageCountByType(StateType.Invite), false);

        //邀请函计数器，是否可见
        var clanMgr = Level.Instance.PlayerRole.ClanManager;
        bool canSeeInvite = clanMgr.CanSeeInvite();
        // The invite and chat counters are mutually exclusive. With invite access only the invite
        // counter can show, and without it only the chat counter can show; each also needs a count
        // above zero.
        CountInvite.gameObject.SetActive(canSeeInvite && GetNewMessageCountByType(StateType.Invite) > 0);

        //聊天按钮上的计数器，互斥显示
        CountChat.gameObject.SetActive(!canSeeInvite && GetNewMessageCountByType(StateType.ClanChat) > 0);
        noBattleLogTips.gameObject.SetActive(false);
        switch (_state)
        {
            case StateType.BattleLog:
                var battleLogs = BattleLogManager.Instance.GetBattleReportLogs();
                // With no battle reports, the empty tip is shown and the list object is turned off
                // instead of filled.
                if (battleLogs.Count <= 0)
                {
                    noBattleLogTips.gameObject.SetActive(true);
                    panelBattleLogList.gameObject.SetActive(false);
                }
                else
                {
                    panelBattleLogList.Active();
                    panelBattleLogList.RefreshItemsByData(battleLogs);
                }
                break;
            case StateType.ClanEvent:
                var hasClan = Level.Instance.PlayerRole.ClanManager.HasClan();
                // Without a clan, both clan tabs fall back to the shared no-clan panel.
                if (hasClan)
                {
                    PanelClanEvent.Active();
                    PanelClanEvent.RefreshItems();
					

                }
                else
                {
                    PanelNoClanMsg.Active();
                }
                break;
            case StateType.ClanChat:
                var hasClan2 = Level.Instance.PlayerRole.ClanManager.HasClan();
                if (hasClan2)
                {
                    PanelClanChat.Active();
                    PanelClanChat.RefreshItems();
                }
                else
                {
                    PanelNoClanMsg.Active();
                }
                break;
            case StateType.Invite:
                // The invite tab is filled from the mailbox invite list; unlike the other
                // branches, it makes no Active call here.
                PanelInviteList.RefreshItemByMailBox(MailBoxManager.Instance.InvitedMessageList);
                break;
            default:
                // Reached only if _state holds a value outside the enum, which the unchecked casts
                // in OnTab and OpenView allow.
                throw new ArgumentOutOfRangeException();
        }
    }

    void OnEnable()
    {
        MsgCenter.GUICenter.AddListener(OnUIMsg, MsgInternalDefine.UI);
        MsgCenter.GUICenter.AddListener(OnUIClanMsg, MsgInternalDefine.UIClan);

        PlayerNetStateManager.ForceRefreshByHeartbeat();

        RefreshClanStatus();

        // Both flags are reset on every enable, so a delayed refresh left pending from an earlier
        // showing does not block new ones.
        _needRefresh = false;
        DontResetPos = false;

        
    }

    private void RefreshClanStatus()
    {
        //如果不在联盟中，采用默认tab
        bool canSeeInvite = Level.Instance.PlayerRole.ClanManager.CanSeeInvite();

        // Without invite access, the Invite tab cannot stay selected, so the view falls back to
        // BattleLog and checks that box.
        if (!canSeeInvite && _state == StateType.Invite)
        {
            _state = StateType.BattleLog;
            UICheckbox c = btnBattleLog.gameObject.GetComponent<UICheckbox>();
            c.isChecked = true;
        }

        // The chat and invite buttons swap places. Chat shows only without invite access and with
        // an alliance center above level 0, while the invite button and its counter follow invite
        // access.
        btnClanChat.gameObject.SetActive(!canSeeInvite && Level.Instance.PlayerRole.AllianceCenter.BuildingLevel > 0);
        btnInvite.gameObject.SetActive(canSeeInvite);
        CountInvite.gameObject.SetActive(canSeeInvite);
    }

    void OnDisable()
    {
        // Removes the same handlers added in OnEnable, so a hidden view receives no UI or clan
        // messages.
        MsgCenter.GUICenter.RemoveListener(OnUIMsg, MsgInternalDefine.UI);
        MsgCenter.GUICenter.RemoveListener(OnUIClanMsg, MsgInternalDefine.UIClan);
    }

    private void OnUIMsg(MsgBase msg)
    {
        // Unity's overloaded null check is true for a destroyed component, so a message delivered
        // after destruction is ignored.
        if (this == null)
        {
            return;
        }

        var m = msg as MsgUI;
        if (m == null)
        {
            return;
        }

        switch (m.msgType)
        {
            case MsgUIDefine.onNewBattleLog:
                {
                    // A new battle log redraws the list only while the battle log tab is shown.
                    if (_state == StateType.BattleLog)
                    {
                        panelBattleLogList.RefreshItemsByData(BattleLogManager.Instance.GetBattleReportLogs());
                    }
                }
                break;
        }
    }

    private void OnUIClanMsg(MsgBase msg)
    {
        if (this == null)
        {
            return;
        }

        var m = msg as UIClanMsg;
        DebugLog.Log("On Clan Msg:" + m);
        if (m != null)
        {
            switch (m.msgType)
            {
                case MsgUIClanDefine.ClanMsgRefreshed:
                    // ClanMsgRefreshed goes through the delayed refresh. LeaveClan first
                    // re-evaluates buttons and the tab, so RefreshView draws with the updated
                    // _state.
                    StartDelayRefresh();
                    break;
                case MsgUIClanDefine.LeaveClan:
                    RefreshClanStatus();
                    RefreshView();
                    break;
            }
        }
    }

    private void StartDelayRefresh()
    {
        // Coalesces bursts of messages: three ClanMsgRefreshed messages within AnimationTime start
        // one coroutine and produce one RefreshView.
        if (_needRefresh)
        {
            return;
        }
        _needRefresh = true;
        StartCoroutine(DelayRefreshView());
    }

    private IEnumerator DelayRefreshView()
    {
        yield return new WaitForSeconds(AnimationTime);
        RefreshView();
        // Unless DontResetPos is set, the clan message table scrolls to (0.5, 0) after the redraw.
        // Both flags are then cleared, so the next message can schedule again and reset the scroll
        // by default.
        if (!DontResetPos)
        {
            PanelClanEvent.PanelClanMsgTable.TabelMessage.SetContentPosition(0.5f, 0);
        }
        DontResetPos = false;
        _needRefresh = false;
    }

    private static bool _tempreset;
    /// <summary>
    /// Static, so any code can suppress the next scroll reset; each assignment is written to the
    /// debug log.
    /// </summary>
    public static bool DontResetPos
    {
        get { return _tempreset; }
        set
        {
            Debug.Log(value);
            _tempreset = value;
        }
    }

    public override void OnActiveAnimatinStart()
    {
        base.OnActiveAnimatinStart();
        // Only the invite and battle log panels are disabled during the show animation and
        // re-enabled on finish; the panels of other tabs are left as they are.
        switch (_state)
        {
            case StateType.Invite:
                PanelInviteList.EnableUiPanel(false);
                break;
            case StateType.BattleLog:
                panelBattleLogList.EnableUiPanel(false);
                break;
        }
    }


    public override void OnActiveAnimationFinish()
    {
        base.OnActiveAnimationFinish();
        switch (_state)
        {
            case StateType.Invite:
                PanelInviteList.EnableUiPanel(true);
                break;
            case StateType.BattleLog:
                panelBattleLogList.EnableUiPanel(true);
                break;
        }
    }
}
