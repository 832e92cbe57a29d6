/*
 * Shows a horizontal row of action buttons next to a clicked ranking or clan member entry and
 * closes it again. Popup hides the menu when it is already open for the same data object and
 * refuses entries that are null or belong to the local player. It then stores the message, fills
 * the buttons, moves the menu to the row's height and widens the background to fit. Hide(msg)
 * closes the menu only when the message names the player shown, comparing ids by PopupType, which
 * Popup sets from the message.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

using Message;

class PanelRankPlayerPopupMenu : PanelGrid
{
    public enum PopupMenuType
    {
        RankPlayer,
        RankClanMember,
        RankActivity,
        InvitePlayer,
    }

    public enum RankPlayerMenu
	{
		VisitCity,
		ViewClan,
		Invite,
	}

    public enum ClanMemberMenu
    {
        VisitCity,
        SetToLeader,
        Kick,
    }
    private const float FixedSize = 40;
    /// <summary>
    /// Local downward offset applied after the menu is moved to the row's world height.
    /// </summary>
    private const float FixedSizeY = -20f;
    
    public UISprite SpriteBackground;
    /// <summary>
    /// Message of the menu now shown. Hide(msg) casts its PlayerData by PopupType, so Popup sets
    /// both of them together.
    /// </summary>
    private UIRankMsg.PopupMenu _dataMsg;
    public PopupMenuType PopupType { get; set; }

    private BoxCollider _boxCollider;

    public void Popup(UIRankMsg.PopupMenu msg, List<ItemDataBase> datas)
	{
		// A second click on the row whose menu is open closes it. The check compares PlayerData
		// references, not ids.
		if (this.gameObject.activeSelf && this._dataMsg.PlayerData == msg.PlayerData)
		{
			this.Hide();
			return;
		}
        switch (msg.MenuType)
        {
            case PopupMenuType.RankPlayer:
                {
                    var player = msg.PlayerData as PlayerRankingsMacro;
                    // The local player's own row opens no menu, and the current state is left
                    // unchanged.
                    if (player ==  null || player.PlayerId == MapDataCollection.PlayerId)
                    {
                        return;
                    }
                }
                break;
            case PopupMenuType.RankActivity:
                {
                    var player = msg.PlayerData as ActivityPlayerRankingsMacro;
                    if (player ==  null || player.PlayerId == MapDataCollection.PlayerId)
                    {
                        return;
                    }
                }
                break;
            case PopupMenuType.RankClanMember:
                {
                    var player = msg.PlayerData as PlayerInfoMacro;
                    if (player == null || player.Uid == MapDataCollection.PlayerId)
                    {
                        return;
                    }
                }
                break;
            case PopupMenuType.InvitePlayer:
                {
                    var player = msg.PlayerData as InvitedPlayerMacro;
                    if (player == null || player.PlayerId == MapDataCollection.PlayerId)
                    {
                        return;
                    }
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        this._dataMsg = msg;
	    NGUITools.SetActive(this.gameObject, true);
        this.PopupType = this._dataMsg.MenuType;
        this.RefreshItemsByData(datas,false);
	    // The collider is added only to read the height of the filled menu, and it is destroyed at
	    // the end of Popup.
	    this._boxCollider = NGUITools.AddWidgetCollider(gameObject);
		// A NaN PositionY leaves the menu where it is.
		if (!Single.IsNaN(this._dataMsg.PositionY))
		{
            var halfSizeY = _boxCollider.size.y * 0.5f;
			var position = transform.position;
		    position.y = this._dataMsg.PositionY;
			transform.position = position;
			position = transform.localPosition;
			position.y += FixedSizeY;
			// With a collider height of 60 (half 30), a local y of -100 becomes -120, then -90,
			// which lies inside the range from -Screen.height to -30. A local y of 10 becomes -10,
			// then 20, and is clamped to -30.
			position.y = Mathf.Clamp(position.y + halfSizeY, Screen.height * -1, halfSizeY * -1);
			transform.localPosition = position;
		}

        var localScale = SpriteBackground.transform.localScale;
        // Width grows with the button count, so 2 buttons with a cellWidth of 100 give 2*100+40 =
        // 240.
        localScale.x = datas.Count * cellWidth + FixedSize;
        this.SpriteBackground.transform.localScale = localScale;
        DestroyImmediate(_boxCollider);
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
	{
		for (int i = 0; i < data.Count; i++)
		{
            var itemData = data[i];
			// Button i gets entry i, and anything that is not an ItemButton is skipped.
			var btn = this._buttons[i] as ItemButton;
			if (btn == null)
			{
                continue;
			}
            btn.SetBackgoundSprite(itemData.spriteName);
            btn.SetBtnCallback(itemData.type, itemData.callback);
            btn.SetLabelText(itemData.lableText);
        }
    }

    public void Hide()
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// A hidden menu stays hidden. A message with the wrong data type or another player's id leaves
    /// the menu open.
    /// </summary>
    public void Hide(UIRankMsg.PopupMenu msg)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        switch (this.PopupType)
        {
            case PopupMenuType.RankPlayer:
                {
                    var player = msg.PlayerData as PlayerRankingsMacro;
                    if (player == null)
                    {
                        return;
                    }
                    // The direct cast holds because Popup stores only a message whose data passed
                    // the same type check for this PopupType.
                    var dataPlayer = (PlayerRankingsMacro)this._dataMsg.PlayerData;
                    if (player.PlayerId != dataPlayer.PlayerId)
                    {
                        return;
                    }
                }
                break;
            case PopupMenuType.RankActivity:
                {
                    var player = msg.PlayerData as ActivityPlayerRankingsMacro;
                    if (player == null)
                    {
                        return;
                    }
                    var dataPlayer = (ActivityPlayerRankingsMacro)this._dataMsg.PlayerData;
                    if (player.PlayerId != dataPlayer.PlayerId)
                    {
                        return;
                    }
                }
                break;
            case PopupMenuType.RankClanMember:
                {
                    var player = msg.PlayerData as PlayerInfoMacro;
                    if (player == null)
                    {
                        return;
                    }
                    var dataPlayer = (PlayerInfoMacro)this._dataMsg.PlayerData;
                    if (player.Uid != dataPlayer.Uid)
                    {
                        return;
                    }
                }
                break;
            case PopupMenuType.InvitePlayer:
                {
                    var player = msg.PlayerData as InvitedPlayerMacro;
                    if (player == null)
                    {
                        return;
                    }
                    var dataPlayer = (InvitedPlayerMacro)this._dataMsg.PlayerData;
                    if (player.PlayerId != dataPlayer.PlayerId)
                    {
                        return;
                    }
                }
                break;
            default:
                // An unknown PopupType throws instead of closing.
                throw new ArgumentOutOfRangeException();
        }
        NGUITools.SetActive(this.gameObject, false);
    }
}
