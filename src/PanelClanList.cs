using System.Collections.Generic;
using Message;
using UnityEngine;

/// <summary>
/// The join tab of the clan screen: clans the server proposes (rows are ItemClanInfo, a tap
/// shows the clan's details). A forced refresh asks the server for a new proposal; otherwise the
/// last one is shown again.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanList")]
class PanelClanList : PanelGrid
{
    public UILabel LabelLoading;
    public UILabel LabelEmpty;

    public void Refresh(bool force)
    {
        gameObject.SetActive(true);
        List<ClanInfoMacro> last = MailBoxManager.Instance.clanSearchBuffer.GetLastResult(ClanSearchBuffer.SearchPlayerType.random);
        if (force || last.Count == 0)
        {
            LabelLoading.gameObject.SetActive(true);
            LabelEmpty.gameObject.SetActive(false);
            MailBoxManager.Instance.RequestGetClanList(string.Empty, OnResponse);
        }
        else
        {
            ShowClans(last);
        }
    }

    private void OnResponse(int result)
    {
        if (this == null)
        {
            return;
        }
        ShowClans(MailBoxManager.Instance.clanSearchBuffer.GetLastResult(ClanSearchBuffer.SearchPlayerType.random));
    }

    private void ShowClans(List<ClanInfoMacro> clans)
    {
        LabelLoading.gameObject.SetActive(false);
        LabelEmpty.gameObject.SetActive(clans.Count == 0);
        RefreshItemsByData(ToItemData(clans), false);
    }

    /// <summary>
    /// One row per clan, in the server's order.
    /// </summary>
    public static List<ItemDataBase> ToItemData(List<ClanInfoMacro> clans)
    {
        var datas = new List<ItemDataBase>();
        foreach (ClanInfoMacro clan in clans)
        {
            datas.Add(new ItemClanInfoData { info = clan });
        }
        return datas;
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            var item = _buttons[i] as ItemClanInfo;
            if (item == null) continue;
            item.FillData(data[i] as ItemClanInfoData);
        }
    }
}
