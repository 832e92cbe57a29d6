using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup beside a clan member's help request: the player's troops, each a button that donates one
/// unit while the request still has room for it. Donations are buffered by the CampManager and
/// sent in one request when the popup hides.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanDonateTroopList")]
class PanelClanDonateTroopList : PanelGrid
{
    public UILabel LabelSpace;

    private long _targetPlayerId;
    private int _freeSpace;
    private readonly List<ItemDataBase> _datas = new List<ItemDataBase>();

    /// <summary>
    /// Opens the popup for the member targetPlayerId, whose request holds curCount of maxCount
    /// housing space, at the world height positionY of the request's row.
    /// </summary>
    public void RefreshForDonate(long targetPlayerId, int curCount, int maxCount, float positionY)
    {
        OnHide();
        _targetPlayerId = targetPlayerId;
        _freeSpace = Mathf.Max(0, maxCount - curCount);
        Active();
        Vector3 pos = transform.position;
        pos.y = positionY;
        transform.position = pos;

        _datas.Clear();
        List<int> troopTypes, troopNums;
        Level.Instance.PlayerRole.CampManager.GetTroops(out troopTypes, out troopNums);
        for (int i = 0; i < troopTypes.Count; i++)
        {
            if (troopNums[i] <= 0)
            {
                continue;
            }
            _datas.Add(new ItemClanDonateTroopData
                {
                    type = troopTypes[i],
                    troopType = troopTypes[i],
                    troopNum = troopNums[i],
                    freeSpace = _freeSpace,
                    delDonate = OnDonate
                });
        }
        RefreshSpace();
        RefreshItemsByData(_datas, false);
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            var btn = _buttons[i] as ItemClanDonateTroopBtn;
            if (btn == null) continue;
            btn.FillData(data[i] as ItemClanDonateTroopData);
        }
    }

    /// <summary>
    /// One unit of troopType was donated: its housing space leaves the request's free room, and
    /// every button is checked again against what is left.
    /// </summary>
    private void OnDonate(int troopType)
    {
        _freeSpace = Mathf.Max(0, _freeSpace - ClanManager.GetSpaceOfTroopByType(troopType));
        for (int i = 0; i < _datas.Count && i < _buttons.Count; i++)
        {
            var data = _datas[i] as ItemClanDonateTroopData;
            var btn = _buttons[i] as ItemClanDonateTroopBtn;
            if (data == null || btn == null) continue;
            data.freeSpace = _freeSpace;
            if (data.troopType == troopType)
            {
                data.troopNum--;
            }
            btn.RefreshData(data);
        }
        RefreshSpace();
    }

    private void RefreshSpace()
    {
        if (LabelSpace != null)
        {
            LabelSpace.text = _freeSpace.ToString();
        }
    }

    /// <summary>
    /// Hides the popup and sends what was donated while it was open.
    /// </summary>
    public void OnHide()
    {
        CampManager camp = Level.Instance.PlayerRole.CampManager;
        if (camp.HasNotCommitDonate())
        {
            camp.CommitDonateCatch(_targetPlayerId, OnDonateResult);
        }
        DeActive();
    }

    private void OnDonateResult(int result)
    {
        MailBoxManager.Instance.RefeshClanMailBox();
    }
}
