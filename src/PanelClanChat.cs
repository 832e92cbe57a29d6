using System.Collections.Generic;
using Message;
using UnityEngine;

/// <summary>
/// The clan chat tab: the chat lines of the player's clan and an input to send one. A line is at
/// most ClanManager.MAX_CHAT_MESSAGE_CHAR characters long.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanChat")]
class PanelClanChat : PanelBase
{
    public PanelTable TabelMessage;

    public UIInput InputMessage;

    public ItemButton ButtonSend;

    protected override void Init()
    {
        base.Init();
        ButtonSend.SetBtnCallback(0, OnSend);
    }

    public void RefreshItems()
    {
        var datas = new List<ITableItemData>();
        MailBoxBase box = MailBoxManager.Instance.ClanEventBox;
        if (box != null)
        {
            foreach (ClanMessageChatMacro msg in box.ChatList)
            {
                datas.Add(new ItemClanChatInfoData { msg = msg });
            }
        }
        TabelMessage.RefreshItemsByData(datas);
    }

    private void OnSend(int idx)
    {
        string text = InputMessage.text == null ? string.Empty : InputMessage.text.Trim();
        if (text.Length == 0 || MailBoxManager.Instance.IsBussyOnChat())
        {
            return;
        }
        if (text.Length > ClanManager.MAX_CHAT_MESSAGE_CHAR)
        {
            text = text.Substring(0, ClanManager.MAX_CHAT_MESSAGE_CHAR);
        }
        MailBoxManager.Instance.Chat(text);
        InputMessage.text = string.Empty;
    }
}
