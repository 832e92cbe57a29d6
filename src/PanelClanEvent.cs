using System.Collections.Generic;
using Message;
using UnityEngine;

/// <summary>
/// The clan event tab of the message center: joins, leaves, help requests and donations of the
/// player's clan, newest first.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanEvent")]
class PanelClanEvent : PanelBase
{
    public PanelClanMsgTable PanelClanMsgTable;

    public void RefreshItems()
    {
        var datas = new List<ITableItemData>();
        MailBoxBase box = MailBoxManager.Instance.ClanEventBox;
        if (box != null)
        {
            foreach (ClanMessageEventMacro msg in box.EventList)
            {
                datas.Add(new ItemClanMsgInfoData
                    {
                        msg = msg,
                        donateTroopList = PanelClanMsgTable.donateTroopList
                    });
            }
        }
        PanelClanMsgTable.TabelMessage.RefreshItemsByData(datas);
    }

    public override void DeActive()
    {
        PanelClanMsgTable.donateTroopList.OnHide();
        PanelClanMsgTable.DonateTroopLog.OnHide();
        base.DeActive();
    }
}
