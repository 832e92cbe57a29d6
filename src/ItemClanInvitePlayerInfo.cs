/*
 * Shows a player from an invite list with name and title, level and fame. Clicking opens the
 * invite-player popup menu at the row's height. UnSelect sends the hide request for the same menu
 * type and player, without a position.
 */
using Message;
using UnityEngine;

internal class ItemClanInvitePlayerInfo : ItemBase
{
    private ItemDataBase _objectData;
    public UILabel PlayerName;
    public UILabel PlayerLevel;
    public UILabel Fame;
    public void FillData(ItemDataBase data)
    {
        _objectData = data;
        // objectData is expected to be an InvitedPlayerMacro; the as cast gives null otherwise.
        var playerData = data.objectData as InvitedPlayerMacro;
        PlayerName.text = TitleManager.FillPlayerNameWithTitle(playerData.Name, playerData.CurrentTitle, TitleManager.FillStyle.OneLineWithAngleBrackets);
        PlayerLevel.text = playerData.Level.ToString();
        Fame.text = playerData.Fame + string.Empty;
        NGUITools.AddWidgetCollider(base.gameObject);
    }

    private void OnClick()
    {
        UIRankMsg.SendUIRankMsg(MsgUIRankDefine.PopupMenu,
                               new UIRankMsg.PopupMenu()
                               {
                                   MenuType = PanelRankPlayerPopupMenu.PopupMenuType.InvitePlayer,
                                   PlayerData = _objectData.objectData as InvitedPlayerMacro,
                                   PositionY = transform.position.y
                               });
    }
    private void UnSelect()
    {
        UIRankMsg.SendUIRankMsg(MsgUIRankDefine.HideMenu,
                               new UIRankMsg.PopupMenu()
                               {
                                   MenuType = PanelRankPlayerPopupMenu.PopupMenuType.InvitePlayer,
                                   PlayerData = _objectData.objectData as InvitedPlayerMacro,
                               });
    }
}
