/*
 * Shows clan invitations as a grid of rows, or a "no invite" label when there are none. Each row
 * carries its invitation as objectData and an accept callback. Accepting asks MailBoxManager to
 * join that clan and switches the UI to ViewInterface.
 */
using Message;
using System.Collections.Generic;
using UnityEngine;

class PanelInviteList : PanelGrid
{
    public UILabel LabelNoInvite;
    public delegate void OnAcceptInviteDelegate(InvitedMessageMacro invite);

    /// <summary>
    /// Holds the invitations in the same order as the rows on screen, and is cleared on every
    /// refresh.
    /// </summary>
    readonly List<InvitedMessageMacro> _mails = new List<InvitedMessageMacro>();
    public void RefreshItemByMailBox(List<InvitedMessageMacro> mailList)
    {
        gameObject.SetActive(true);
        _mails.Clear();

        // An empty list still goes through RefreshItemsByData with no data, so rows from an
        // earlier refresh are cleared rather than left behind the label.
        if (mailList.Count == 0)
        {
            LabelNoInvite.gameObject.SetActive(true);
            RefreshItemsByData(new List<ItemDataBase>(), false);
            return;
        }

        LabelNoInvite.gameObject.SetActive(false);
        List<ItemDataBase> data = new List<ItemDataBase>();

        // Walks the input backwards, so the last invitation in mailList becomes the first row. For
        // mailList [A, B, C] the rows read C, B, A.
        for (int i = mailList.Count - 1; i >= 0; i--)
        {
            InvitedMessageMacro invitation = mailList[i];
            Debug.Log(invitation.ClanIconType);

            ItemDataBase itemData = new ItemDataBase();
            itemData.objectData = invitation;
            data.Add(itemData);
            _mails.Add(invitation);
        }
        RefreshItemsByData(data, false);
    }
    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            ItemMsgInvitation btn = _buttons[i] as ItemMsgInvitation;
            if (btn == null) continue;
            btn.FillData(data[i], OnAcceptInvite);
        }
    }
    /// <summary>
    /// Passes true together with the clan id, then leaves for ViewInterface without waiting for a
    /// reply.
    /// </summary>
    private void OnAcceptInvite(InvitedMessageMacro invite)
    {
        MailBoxManager.Instance.RequistJoinClan(invite.ClanId, true);
        UIManager.Instance.GotoView(typeof(ViewInterface), false);
    }
}
