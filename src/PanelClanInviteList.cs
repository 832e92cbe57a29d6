/*
 * Keeps a cached list of players a clan manager can invite: Refresh asks the server with
 * CgGetInvitedPlayerList when forced or when the cache is empty, and the network listener fills
 * the grid once GcInvitedPlayerListResult comes back. Both listeners exist only while the
 * component is enabled. Popup-menu messages of the InvitePlayer type build a two-entry menu, and
 * OnMenu applies the chosen entry to the player remembered in _menuPlayer.
 */
using System.Collections.Generic;
using Message;
using UnityEngine;

/// <summary>
/// For a clan manager: the players the server offers to invite (rows are ItemClanInvitePlayerInfo).
/// The list is fetched again on a forced refresh; IsWaitForData is true until it arrives. A tap on
/// a player opens the menu to visit or invite them.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanInviteList")]
class PanelClanInviteList : PanelGrid
{
    public UILabel LabelLoading;
    public UILabel LabelEmpty;
    public PanelRankPlayerPopupMenu PopupMenu;

    /// <summary>
    /// Cached rows, each wrapping one InvitedPlayerMacro; they are kept across refreshes so a
    /// non-forced Refresh reuses them without a server round trip.
    /// </summary>
    private readonly List<ItemDataBase> _datas = new List<ItemDataBase>();
    /// <summary>
    /// Player whose menu was opened last; OnMenu acts on this player and does nothing while it is
    /// null.
    /// </summary>
    private InvitedPlayerMacro _menuPlayer;

    public bool IsWaitForData { get; set; }

    public void Refresh(bool force)
    {
        gameObject.SetActive(true);
        // Closes any menu still open from an earlier visit before the rows are replaced.
        if (PopupMenu != null) PopupMenu.Hide();
        // An empty cache also triggers a request, so a list that came back empty is asked for
        // again on every refresh.
        if (force || _datas.Count == 0)
        {
            IsWaitForData = true;
            LabelLoading.gameObject.SetActive(true);
            LabelEmpty.gameObject.SetActive(false);
            NetMessageCenter.Instance.SendMessageImmediately(new CgGetInvitedPlayerList(MapDataCollection.PlayerId));
        }
        else
        {
            ShowList();
        }
    }

    private void ShowList()
    {
        LabelLoading.gameObject.SetActive(false);
        LabelEmpty.gameObject.SetActive(_datas.Count == 0);
        // Passes !IsWaitForData before clearing it, so the flag is false for a reply the panel
        // waited for and true for rows shown from the cache.
        RefreshItemsByData(_datas, !IsWaitForData);
        IsWaitForData = false;
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // The loop relies on _buttons holding at least data.Count entries; a row whose
            // component is another type is left unfilled.
            var item = _buttons[i] as ItemClanInvitePlayerInfo;
            if (item == null) continue;
            item.FillData(data[i]);
        }
    }

    private void OnEnable()
    {
        // Because registration follows enable and disable, a reply that arrives while the panel is
        // disabled is never applied, and the cache keeps the older list.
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
        // Unity's overloaded == treats a destroyed component as null, so a message delivered after
        // destruction is dropped here.
        if (this == null)
        {
            return;
        }
        // Every network message reaches this listener; only the invite-list result is handled.
        var result = msg.msgBody as GcInvitedPlayerListResult;
        if (result == null)
        {
            return;
        }
        // The cache is replaced as a whole; a null list leaves it empty, and ShowList then shows
        // the empty label.
        _datas.Clear();
        if (result.InvitedPlayerList != null)
        {
            foreach (InvitedPlayerMacro player in result.InvitedPlayerList)
            {
                _datas.Add(new ItemDataBase { objectData = player });
            }
        }
        ShowList();
    }

    private void OnRankMsg(MsgBase msg)
    {
        if (this == null || !gameObject.activeSelf || PopupMenu == null)
        {
            return;
        }
        var rankMsg = msg as UIRankMsg;
        var menu = rankMsg == null ? null : rankMsg.msgBody as UIRankMsg.PopupMenu;
        // Popup messages of other menu types on the same channel belong to other panels.
        if (menu == null || menu.MenuType != PanelRankPlayerPopupMenu.PopupMenuType.InvitePlayer)
        {
            return;
        }
        switch (rankMsg.msgType)
        {
            case MsgUIRankDefine.PopupMenu:
                // If PlayerData is not an InvitedPlayerMacro, the cast gives null and both menu
                // entries then do nothing.
                _menuPlayer = menu.PlayerData as InvitedPlayerMacro;
                var datas = new List<ItemDataBase>
                    {
                        new ItemDataBase
                            {
                                lableText = Localization.instance.Get("INTERACT_VIST"),
                                type = (int)PanelRankPlayerPopupMenu.RankPlayerMenu.VisitCity,
                                callback = OnMenu,
                                spriteName = "Eye"
                            },
                        new ItemDataBase
                            {
                                lableText = Localization.instance.Get("INTERACT_INVITE"),
                                type = (int)PanelRankPlayerPopupMenu.RankPlayerMenu.Invite,
                                callback = OnMenu,
                                spriteName = "ClanInvite"
                            }
                    };
                PopupMenu.Popup(menu, datas);
                break;
            case MsgUIRankDefine.HideMenu:
                // The wait runs as a coroutine on this component, so deactivating the panel's
                // object stops it before the menu is hidden.
                StartCoroutine(DelayHideMenu(menu));
                break;
        }
    }

    private System.Collections.IEnumerator DelayHideMenu(UIRankMsg.PopupMenu menu)
    {
        yield return new WaitForSeconds(0.2f);
        PopupMenu.Hide(menu);
    }

    private void OnMenu(int idx)
    {
        if (_menuPlayer == null)
        {
            return;
        }
        // idx is the type value given to each menu entry, cast back to the menu enum.
        switch ((PanelRankPlayerPopupMenu.RankPlayerMenu)idx)
        {
            case PanelRankPlayerPopupMenu.RankPlayerMenu.VisitCity:
                BattleLogManager.Instance.RequestGetPlayerDetails(_menuPlayer.PlayerId);
                break;
            case PanelRankPlayerPopupMenu.RankPlayerMenu.Invite:
                MailBoxManager.Instance.InviteJoinClan(_menuPlayer.PlayerId);
                // The confirmation text appears right after the invite call, without waiting for
                // any answer from the server.
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("INVITE_SEND"), Color.white, false, 0);
                break;
        }
        // The menu closes after either choice; _menuPlayer keeps its value until the next popup.
        PopupMenu.Hide();
    }
}
