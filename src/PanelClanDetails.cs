/*
 * Shows one clan's details and its member list, and carries out the actions offered on it. The
 * Refresh methods choose the source: the player's own clan is drawn at once from ClanManager,
 * while another clan is shown blank or partly filled as a request goes to the server. OnNetMessage
 * draws the GcClanDetailInfo answer only while IsWaitForData is set. ShowClan is the one place
 * that fills the labels, buttons and member rows, and it keeps the shown clan in _clan, which
 * joining and the member menu read. Member rows open the popup menu through rank messages, and the
 * tapped member is kept until a menu entry acts on it.
 */
using System.Collections.Generic;
using Message;
using UnityEngine;

/// <summary>
/// One clan's page: its badge, name, description, join rule, fame and members (the grid's rows
/// are ItemClanMemberInfo). A clan other than the player's own is fetched from the server by clan
/// or by member id; IsWaitForData is true until the answer is shown. Join is offered when the
/// player may join, leave and edit on the player's own clan, and a tap on a member opens the
/// member menu (visit, and for the clan manager, appoint and kick).
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanDetails")]
class PanelClanDetails : PanelGrid
{
    public UISprite ClanIcon;
    public UILabel ClanName;
    public UILabel Description;
    public UILabel JoinType;
    public UILabel FameToJoin;
    public UILabel TotalFame;
    public UILabel MemberCount;
    public UILabel LabelLoading;
    public ItemButton ButtonJoin;
    public ItemButton ButtonLeave;
    public ItemButton ButtonEdit;
    public PanelRankPlayerPopupMenu PopupMenu;

    /// <summary>
    /// Null while nothing is shown or after a failed answer; OnJoin does nothing then.
    /// </summary>
    private ClanInfoMacro _clan;
    /// <summary>
    /// The member the popup menu was last opened for, read by OnMemberMenu.
    /// </summary>
    private PlayerInfoMacro _menuPlayer;

    /// <summary>
    /// Set by StartWait and cleared by RefreshMyClan or by the first GcClanDetailInfo that arrives.
    /// </summary>
    public bool IsWaitForData { get; set; }

    protected override void Init()
    {
        base.Init();
        // Each button is optional, so every use of them is null-checked.
        if (ButtonJoin != null) ButtonJoin.SetBtnCallback(0, OnJoin);
        if (ButtonLeave != null) ButtonLeave.SetBtnCallback(0, OnLeave);
        if (ButtonEdit != null) ButtonEdit.SetBtnCallback(0, OnEdit);
    }

    /// <summary>
    /// Shows a clan whose information is at hand; its members are asked from the server.
    /// </summary>
    public void RefreshClan(ClanInfoMacro clan)
    {
        // The player's own clan is never requested; the local data already holds its members.
        if (IsMyClan(clan.ClanId))
        {
            RefreshMyClan();
            return;
        }
        // The known information is shown at once with no members; the members come with the
        // server's answer. ShowClan runs before StartWait, which then turns the loading label on.
        ShowClan(clan, null);
        StartWait();
        NetMessageCenter.Instance.SendMessageImmediately(new CgGetClanDetailInfoByClanId(clan.ClanId));
    }

    public void RefreshMyClan()
    {
        ClanManager clanManager = Level.Instance.PlayerRole.ClanManager;
        // Clearing the wait makes OnNetMessage ignore a late answer that would otherwise replace
        // the player's own clan.
        IsWaitForData = false;
        ShowClan(clanManager.clanInfoData, clanManager.Members);
    }

    public void RefreshByClanId(long clanId)
    {
        if (IsMyClan(clanId))
        {
            RefreshMyClan();
            return;
        }
        // The page is blanked until the answer arrives.
        ShowClan(null, null);
        StartWait();
        NetMessageCenter.Instance.SendMessageImmediately(new CgGetClanDetailInfoByClanId(clanId));
    }

    public void RefreshByPlayerId(long playerId)
    {
        // Only a player id is known here, so there is no own-clan shortcut.
        ShowClan(null, null);
        StartWait();
        NetMessageCenter.Instance.SendMessageImmediately(new CgGetClanDetailInfoByPlayerId(playerId));
    }

    private static bool IsMyClan(long clanId)
    {
        ClanManager clanManager = Level.Instance.PlayerRole.ClanManager;
        // A player without a clan never counts as a member of any clan id.
        return clanManager.HasClan() && clanManager.ClanId == clanId;
    }

    private void StartWait()
    {
        IsWaitForData = true;
        if (LabelLoading != null)
        {
            LabelLoading.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A null clan blanks every label and hides every action button; null members give an empty
    /// grid.
    /// </summary>
    private void ShowClan(ClanInfoMacro clan, IList<PlayerInfoMacro> members)
    {
        gameObject.SetActive(true);
        if (LabelLoading != null)
        {
            LabelLoading.gameObject.SetActive(IsWaitForData);
        }
        _clan = clan;
        bool has = clan != null;
        ClanIcon.gameObject.SetActive(has);
        if (has)
        {
            ClanIcon.spriteName = ClanManager.GetClanIconNameByType(clan.ClanIconType);
        }
        ClanName.text = has ? clan.ClanName : string.Empty;
        Description.text = has ? clan.Description : string.Empty;
        JoinType.text = has ? ClanManager.GetJoinTypeString(clan.JoinCondation) : string.Empty;
        FameToJoin.text = has ? clan.FameToJoin.ToString() : string.Empty;
        TotalFame.text = has ? clan.TotalFame.ToString() : string.Empty;
        // Shown as the clan's PlayerCount, a slash and ClanManager.MaxPlayerCount.
        MemberCount.text = has ? clan.PlayerCount + "/" + ClanManager.MaxPlayerCount : string.Empty;

        ClanManager clanManager = Level.Instance.PlayerRole.ClanManager;
        bool mine = has && IsMyClan(clan.ClanId);
        // Join is offered only for another clan that ClanManager allows the player to join.
        if (ButtonJoin != null) ButtonJoin.gameObject.SetActive(has && !mine && clanManager.CanJoinAlliance(clan));
        if (ButtonLeave != null) ButtonLeave.gameObject.SetActive(mine);
        // Edit is offered only on the player's own clan and only to its manager.
        if (ButtonEdit != null) ButtonEdit.gameObject.SetActive(mine && clanManager.IsPlayerBeManager());
        // Any open member menu is hidden, as it belongs to the members shown before.
        if (PopupMenu != null) PopupMenu.Hide();

        var datas = new List<ItemDataBase>();
        if (members != null)
        {
            foreach (PlayerInfoMacro member in members)
            {
                datas.Add(new ItemDataBase { objectData = member });
            }
        }
        RefreshItemsByData(datas, false);
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            var item = _buttons[i] as ItemClanMemberInfo;
            if (item == null) continue;
            item.FillData(data[i]);
        }
    }

    private void OnEnable()
    {
        MsgCenter.NetworkCenter.AddListener(OnNetMessage, MsgInternalDefine.Network);
        MsgCenter.GUICenter.AddListener(OnRankMsg, MsgInternalDefine.UIRank);
    }

    private void OnDisable()
    {
        MsgCenter.NetworkCenter.RemoveListener(OnNetMessage, MsgInternalDefine.Network);
        MsgCenter.GUICenter.RemoveListener(OnRankMsg, MsgInternalDefine.UIRank);
    }

    private void OnNetMessage(MsgBase msg)
    {
        // this == null is Unity's test for a destroyed component; answers that arrive while no
        // request is waiting are ignored.
        if (this == null || !IsWaitForData)
        {
            return;
        }
        // Other network messages pass through without effect.
        var detail = msg.msgBody as GcClanDetailInfo;
        if (detail == null)
        {
            return;
        }
        // Any GcClanDetailInfo ends the wait, whether it succeeded or not.
        IsWaitForData = false;
        if (detail.Result && detail.ClanInfo != null)
        {
            ShowClan(detail.ClanInfo, detail.PlayerList);
        }
        else
        {
            // On failure the page is blanked and a red hint is shown.
            ShowClan(null, null);
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_ALLIANCE_NOT_FOUND"), LeTextAnimatorManager.Red, false, 0);
        }
    }

    /// <summary>
    /// Member rows ask for their menu through the rank channel.
    /// </summary>
    private void OnRankMsg(MsgBase msg)
    {
        // Menus are handled only while this panel is active and has a popup.
        if (this == null || !gameObject.activeSelf || PopupMenu == null)
        {
            return;
        }
        var rankMsg = msg as UIRankMsg;
        var menu = rankMsg == null ? null : rankMsg.msgBody as UIRankMsg.PopupMenu;
        // Only clan-member menus are handled here; other rank menu types are ignored.
        if (menu == null || menu.MenuType != PanelRankPlayerPopupMenu.PopupMenuType.RankClanMember)
        {
            return;
        }
        switch (rankMsg.msgType)
        {
            case MsgUIRankDefine.PopupMenu:
                // Remembered for OnMemberMenu, which acts on it when an entry is tapped.
                _menuPlayer = menu.PlayerData as PlayerInfoMacro;
                PopupMenu.Popup(menu, MemberMenu());
                break;
            case MsgUIRankDefine.HideMenu:
                // The hide waits 0.2 seconds in a coroutine before closing the menu it names.
                StartCoroutine(DelayHideMenu(menu));
                break;
        }
    }

    private System.Collections.IEnumerator DelayHideMenu(UIRankMsg.PopupMenu menu)
    {
        yield return new WaitForSeconds(0.2f);
        PopupMenu.Hide(menu);
    }

    private List<ItemDataBase> MemberMenu()
    {
        // Visit is always offered; appoint and kick are added only when the shown clan is the
        // player's own and the player is its manager.
        var datas = new List<ItemDataBase>
            {
                new ItemDataBase
                    {
                        lableText = Localization.instance.Get("INTERACT_VIST"),
                        type = (int)PanelRankPlayerPopupMenu.ClanMemberMenu.VisitCity,
                        callback = OnMemberMenu,
                        spriteName = "Eye"
                    }
            };
        if (_clan != null && IsMyClan(_clan.ClanId) && Level.Instance.PlayerRole.ClanManager.IsPlayerBeManager())
        {
            datas.Add(new ItemDataBase
                {
                    lableText = Localization.instance.Get("INTERACT_APPOINT"),
                    type = (int)PanelRankPlayerPopupMenu.ClanMemberMenu.SetToLeader,
                    callback = OnMemberMenu,
                    spriteName = "ClanLeader"
                });
            datas.Add(new ItemDataBase
                {
                    lableText = Localization.instance.Get("INTERACT_KICK"),
                    type = (int)PanelRankPlayerPopupMenu.ClanMemberMenu.Kick,
                    callback = OnMemberMenu,
                    spriteName = "ClanKick"
                });
        }
        return datas;
    }

    private void OnMemberMenu(int idx)
    {
        if (_menuPlayer == null)
        {
            return;
        }
        // idx is the type value the entry was built with in MemberMenu.
        switch ((PanelRankPlayerPopupMenu.ClanMemberMenu)idx)
        {
            case PanelRankPlayerPopupMenu.ClanMemberMenu.VisitCity:
                BattleLogManager.Instance.RequestGetPlayerDetails(_menuPlayer.Uid);
                break;
            case PanelRankPlayerPopupMenu.ClanMemberMenu.SetToLeader:
                MailBoxManager.Instance.SetToLeader(_menuPlayer.Uid);
                break;
            case PanelRankPlayerPopupMenu.ClanMemberMenu.Kick:
                MailBoxManager.Instance.KickPlayer(_menuPlayer.Uid);
                break;
        }
        // The menu closes after any entry, but _menuPlayer is kept.
        PopupMenu.Hide();
    }

    private void OnJoin(int idx)
    {
        if (_clan == null)
        {
            return;
        }
        // Only the isRequisting result gets a hint here.
        if (MailBoxManager.Instance.RequistJoinClan(_clan.ClanId, false) == MailBoxManager.RquistJoinClanErrorCode.isRequisting)
        {
            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_ALLIANCE_JOINING"), Color.white, false, 0);
        }
    }

    private void OnLeave(int idx)
    {
        // Leaving needs a confirmation; OnLeaveConfirm does the actual leave.
        MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("ALLIANCE_LEAVE"),
            Localization.instance.Get("ALLIANCE_LEAVE_CONFIRM"),
            Localization.instance.Get("OKAY"),
            Localization.instance.Get("CANCEL"),
            OnLeaveConfirm, 0);
    }

    private void OnLeaveConfirm(int idx)
    {
        MailBoxManager.Instance.LeaveClan();
    }

    private void OnEdit(int idx)
    {
        // The editor opens only if UIManager returns a ViewClanEditor.
        var view = UIManager.Instance.GetViewByType(typeof(ViewClanEditor)) as ViewClanEditor;
        if (view != null)
        {
            view.OpenView();
        }
    }
}
