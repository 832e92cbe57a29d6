using Message;
using UnityEngine;

/// <summary>
/// A clan invitation in the mailbox: who invited the player to which clan, and when. Accept hands
/// the invitation to the panel's delegate.
/// </summary>
[AddComponentMenu("UI/Items/ItemMsgInvitation")]
class ItemMsgInvitation : ItemBase
{
    public UILabel inviterName;
    public UILabel inviterLevel;
    public UILabel clanName;
    public UISprite clanIcon;
    public UILabel inviteTime;
    public ItemButton btnAccept;

    private InvitedMessageMacro _invite;
    private PanelInviteList.OnAcceptInviteDelegate _onAccept;

    /// <summary>
    /// data.objectData is the InvitedMessageMacro shown by this row.
    /// </summary>
    public void FillData(ItemDataBase data, PanelInviteList.OnAcceptInviteDelegate onAccept)
    {
        _invite = data.objectData as InvitedMessageMacro;
        _onAccept = onAccept;
        if (_invite == null)
        {
            return;
        }
        inviterName.text = _invite.SourcePlayerName;
        inviterLevel.text = _invite.SourcePlayerLevel.ToString();
        clanName.text = _invite.ClanName;
        clanIcon.spriteName = ClanManager.GetClanIconNameByType(_invite.ClanIconType);
        // MsgTimeInServer is in milliseconds, as the other message times.
        inviteTime.text = TimerManager.GetTimePassedDesc((TimerManager.GetMillisecondFromNow() - _invite.MsgTimeInServer) / 1000);
        btnAccept.SetBtnCallback(0, OnAccept);
    }

    private void OnAccept(int idx)
    {
        if (_invite != null && _onAccept != null)
        {
            _onAccept(_invite);
        }
    }

    public override void SetBtnEnable(bool bEnable)
    {
        btnAccept.SetClickEnable(bEnable);
    }
}
