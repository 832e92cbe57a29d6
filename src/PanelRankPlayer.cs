/*
 * Shows the player ranking as a grid and handles the popup menu opened from its rows. Refresh
 * sends a player ranking query. RankPlayerRefresh messages rebuild the rows from
 * RankManager.PlayerRankings, PopupMenu messages build the menu entries for the clicked player,
 * and HideMenu messages close the menu after a short delay. Menu choices act on the player stored
 * when the menu opened, and dragging or disabling the panel hides the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class PanelRankPlayer : PanelGrid
{
	public UILabel LabelLoading;
	
	/// <summary>
	/// Set from each PopupMenu message; it is null when the message carried a different ranking
	/// type.
	/// </summary>
	private Message.PlayerRankingsMacro _player;
    private UIDraggablePanel _draggablePanel;

    public bool IsWaitForData
    {
        get; set;
    }

    /// <summary>
    /// Must be assigned before the panel is disabled or dragged, because OnDisable, OnDrag and the
    /// drag start callback call Hide on it without a null check.
    /// </summary>
    public PanelRankPlayerPopupMenu PanelRankPlayerPopupMenu { get; set; }

    public void Refresh(bool force)
	{
		// The loading label shows only for a forced query, and RefreshDatas hides it when the data
		// arrives.
		LabelLoading.gameObject.SetActive(force);
        this.gameObject.SetActive(true);
        IsWaitForData = force;
		RankManager.Instance.SendQueryRankPlayer(force);
	}

	void RefreshDatas()
	{
		LabelLoading.gameObject.SetActive(false);
        var datas = new List<ItemDataBase>();
		foreach (Message.PlayerRankingsMacro player in RankManager.Instance.PlayerRankings)
		{
            var itemData = new ItemDataBase()
            {
                objectData = player,
            };
            datas.Add(itemData);
		}

        // The flag passes inverted and is then cleared, so only the first rebuild after a forced
        // Refresh passes false.
        this.RefreshItemsByData(datas, !IsWaitForData);
        this.SetDraggablePanelStartCallBack();
        IsWaitForData = false;
	}

    private void SetDraggablePanelStartCallBack()
    {
        // The lookup is cached, and the callback is assigned rather than added, so rebuilding
        // never stacks it.
        if (_draggablePanel == null)
        {
            _draggablePanel = this.GetComponent<UIDraggablePanel>();
        }
        if (_draggablePanel != null)
        {
            this._draggablePanel.OnDragStartCallback = OnDragStartCallback;
        }
    }

    private void OnDragStartCallback()
    {
        this.PanelRankPlayerPopupMenu.Hide();
    }

    protected override void FillDataByItemData(List<ItemDataBase> datas)
	{
		for (int i = 0; i < datas.Count; i++)
		{
			// Item i is filled from datas[i], and buttons that are not ItemRankPlayer are skipped.
			var item = this._buttons[i] as ItemRankPlayer;
			if (item != null)
			{
				item.FillData(datas[i]);
			}
		}
	}

	void OnEnable()
	{
		MsgCenter.GUICenter.AddListener(OnRankMsg, MsgInternalDefine.UIRank);
    }

    void OnDisable()
    {
        // Hides the menu before unregistering so the menu does not stay open once this list is
        // disabled.
        this.PanelRankPlayerPopupMenu.Hide();
        MsgCenter.GUICenter.RemoveListener(OnRankMsg, MsgInternalDefine.UIRank);
	}

	void OnDrag(float delta)
	{
		
        this.PanelRankPlayerPopupMenu.Hide();
	}
    void OnDrag(Vector2 delta) { }

	private void OnRankMsg(MsgBase msg)
	{
		// A destroyed panel compares equal to null through Unity's overloaded ==, so a late
		// message stops here.
		if (this == null)
		{
			return;
		}
		// Inactive panels ignore messages, so only the visible ranking panel handles the shared
		// popup messages.
		if (!this.gameObject.activeSelf)
		{
			return;
		}
		var msgBase = msg as UIRankMsg;
		if (msgBase != null)
		{
			switch (msgBase.msgType)
			{
				case MsgUIRankDefine.RankPlayerRefresh:
					this.RefreshDatas();
					break;
				case MsgUIRankDefine.PopupMenu:
					var msgPopMenu = (UIRankMsg.PopupMenu)msgBase.msgBody;
					if (msgPopMenu != null)
					{
						this._player = msgPopMenu.PlayerData as Message.PlayerRankingsMacro;
						PopupMenu(msgPopMenu);
					}
					else
					{
						Debug.Log("empty body:" + msgBase.msgBody.GetType());
					}
					break;
                case MsgUIRankDefine.HideMenu:
                    var data = (UIRankMsg.PopupMenu)msgBase.msgBody;
                    // The close waits 0.2 seconds, and Hide(data) then closes only if the same
                    // player is still shown.
                    this.StartCoroutine(this.DelayCloseMenu(data));
                    break;
			}
		}
	}

    void PopupMenu(UIRankMsg.PopupMenu msg)
	{
		object userData = msg.PlayerData;
		var player = userData as Message.PlayerRankingsMacro;

        // Visit is always first, followed by at most one of view alliance (when the player has an
        // alliance) or invite (when the local player has a clan and manages it).
        var datas = new List<ItemDataBase>();
	    var itemVist = new ItemDataBase()
	    {
	        lableText = Localization.instance.Get("INTERACT_VIST"),
            callback = this.OnPopupMenuClicked,
            spriteName = "Eye"
	    };
        datas.Add(itemVist);


		if (!string.IsNullOrEmpty(player.AllianceName))
		{
            var itemViewClan = new ItemDataBase()
            {
                lableText = Localization.instance.Get("INTERACT_VIEW_ALLIANCE"),
                type = 1,
                callback = this.OnPopupMenuClicked,
                spriteName = "EyeCity"
            };

			datas.Add(itemViewClan);
		}
		else if (Level.Instance.PlayerRole.ClanManager.HasClan() &&Level.Instance.PlayerRole.ClanManager.IsPlayerBeManager())
		{
		    var itemInvite = new ItemDataBase()
		    {
		        lableText = Localization.instance.Get("INTERACT_INVITE"),
		        type = 2,
                callback = this.OnPopupMenuClicked,
                spriteName = "ClanInvite"

		    };
            datas.Add(itemInvite);
		}
        this.PanelRankPlayerPopupMenu.Popup(msg, datas);
	}

    IEnumerator DelayCloseMenu(UIRankMsg.PopupMenu data)
    {
        yield return new WaitForSeconds(0.2f);
        this.PanelRankPlayerPopupMenu.Hide(data);
    }
    
    void OnPopupMenuClicked(int idx)
	{
		// An index outside RankPlayerMenu throws. Any handled entry ends by hiding the menu.
		var menu = (PanelRankPlayerPopupMenu.RankPlayerMenu)idx;
		switch (menu)
		{
			case PanelRankPlayerPopupMenu.RankPlayerMenu.VisitCity:
				BattleLogManager.Instance.RequestGetPlayerDetails(this._player.PlayerId);
				break;
			case PanelRankPlayerPopupMenu.RankPlayerMenu.ViewClan:
				UIRankMsg.SendUIRankMsg(MsgUIRankDefine.ViewClanDetail, _player);
				break;
			case PanelRankPlayerPopupMenu.RankPlayerMenu.Invite:
                MailBoxManager.Instance.InviteJoinClan(this._player.PlayerId);
				var label = Localization.instance.Get("INVITE_SEND");
				LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", label, Color.white, false, 0);
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
        this.PanelRankPlayerPopupMenu.Hide();
    }
}
