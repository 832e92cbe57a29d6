/*
 * Shows the activity ranking as a scrolling grid and drives the popup menu for its rows. Refresh
 * sends a query only when RankManager reports a dynamic rank. The rows are rebuilt when a
 * RankActivityRefresh message arrives while the panel is active. PopupMenu and HideMenu messages
 * open or close the shared PanelRankPlayerPopupMenu, and the chosen entry acts on the player kept
 * in _player. Dragging the list or disabling the panel hides the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class PanelRankActivity : PanelGrid
{
	public UILabel LabelLoading;
	/// <summary>
	/// Player the open menu was built for, which OnPopupMenuClicked acts on. It is null when the
	/// popup message carried another ranking type.
	/// </summary>
	private Message.ActivityPlayerRankingsMacro _player;
	private UIDraggablePanel _draggablePanel;
    public UILabel LabelNone;

    /// <summary>
    /// Set by Refresh to its force argument and cleared after the next rebuild, so only the first
    /// rebuild after a forced query passes false to RefreshItemsByData.
    /// </summary>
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
        this.gameObject.SetActive(true);
        this.IsWaitForData = force;
        // With no dynamic rank, the empty label shows and no query is sent. The loading label
        // appears only for a forced query that was actually sent.
        bool hasActivity = RankManager.Instance.HasDynamicRank;
        LabelNone.gameObject.SetActive(!hasActivity);
        if (hasActivity)
        {
            RankManager.Instance.SendQueryRankActivity(force);
        }
        LabelLoading.gameObject.SetActive(force&&hasActivity);
	}

	void RefreshDatas()
	{
	    LabelLoading.gameObject.SetActive(false);
        var datas = new List<ItemDataBase>();
		foreach (Message.ActivityPlayerRankingsMacro player in RankManager.Instance.ActivityPlayerRankings)
		{
            var itemData = new ItemDataBase()
		    {
                objectData = player,
		    };
            datas.Add(itemData);
		}

		this.RefreshItemsByData(datas, !this.IsWaitForData);
        this.IsWaitForData = false;
        this.SetDraggablePanelStartCallBack();
	}

    private void SetDraggablePanelStartCallBack()
    {
        // The component lookup is cached. The callback is assigned rather than added, so repeated
        // rebuilds never register it twice.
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
		// Item i is filled from datas[i], and buttons that are not ItemRankActivity are skipped.
		for (int i = 0; i < datas.Count; i++)
		{
			var item = this._buttons[i] as ItemRankActivity;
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
		// Unity's overloaded == makes a destroyed panel compare equal to null, so a late message
		// returns here.
		if (this == null)
		{
			return;
		}
		// Inactive panels ignore messages, so only the visible ranking panel reacts to the shared
		// PopupMenu and HideMenu messages.
		if (!this.gameObject.activeSelf)
		{
			return;
		}
		var msgBase = msg as UIRankMsg;
		if (msgBase != null)
		{
			switch (msgBase.msgType)
			{
				case MsgUIRankDefine.RankActivityRefresh:
					this.RefreshDatas();
					break;
				case MsgUIRankDefine.PopupMenu:
					var msgPopMenu = (UIRankMsg.PopupMenu)msgBase.msgBody;
					if (msgPopMenu != null)
					{
						this._player = msgPopMenu.PlayerData as Message.ActivityPlayerRankingsMacro;
						PopupMenu(msgPopMenu);
					}
					else
					{
						Debug.Log("empty body:" + msgBase.msgBody.GetType());
					}
					break;
                case MsgUIRankDefine.HideMenu:
                    var data = (UIRankMsg.PopupMenu) msgBase.msgBody;
                    // The close waits 0.2 seconds and then happens only if the menu still shows
                    // the same player.
                    this.StartCoroutine(this.DelayCloseMenu(data));
                    break;
			}
		}
	}

    void PopupMenu(UIRankMsg.PopupMenu msg)
	{
		object userData = msg.PlayerData;
		var player = userData as Message.ActivityPlayerRankingsMacro;

        // The menu always starts with a visit entry and adds at most one more. It adds view
        // alliance when the player has an alliance; otherwise it adds invite when the local player
        // has a clan and is a manager of it.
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
		// An index outside RankPlayerMenu throws. After any handled entry the menu is hidden.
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
