using System.Collections.Generic;
using Message;
using UnityEngine;

/// <summary>
/// The search tab of the clan screen: the player types a clan name and gets the clans that match
/// (rows are ItemClanInfo). A forced refresh empties the field and the last results.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanSearch")]
class PanelClanSearch : PanelGrid
{
    public UIInput InputName;
    public ItemButton ButtonSearch;
    public UILabel LabelEmpty;

    protected override void Init()
    {
        base.Init();
        ButtonSearch.SetBtnCallback(0, OnSearch);
    }

    public void Refresh(bool force)
    {
        gameObject.SetActive(true);
        ClanSearchBuffer buffer = MailBoxManager.Instance.clanSearchBuffer;
        if (force)
        {
            InputName.text = string.Empty;
            buffer.CleanResult(ClanSearchBuffer.SearchPlayerType.byName);
            LabelEmpty.gameObject.SetActive(false);
        }
        RefreshItemsByData(PanelClanList.ToItemData(buffer.GetLastResult(ClanSearchBuffer.SearchPlayerType.byName)), !force);
    }

    private void OnSearch(int idx)
    {
        string clanName = InputName.text == null ? string.Empty : InputName.text.Trim();
        // An empty name would ask for the random proposal of the join tab.
        if (clanName.Length == 0)
        {
            return;
        }
        MailBoxManager.Instance.RequestGetClanList(clanName, OnResponse);
    }

    private void OnResponse(int result)
    {
        if (this == null)
        {
            return;
        }
        List<ClanInfoMacro> clans = MailBoxManager.Instance.clanSearchBuffer.GetLastResult(ClanSearchBuffer.SearchPlayerType.byName);
        LabelEmpty.gameObject.SetActive(clans.Count == 0);
        RefreshItemsByData(PanelClanList.ToItemData(clans), false);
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
