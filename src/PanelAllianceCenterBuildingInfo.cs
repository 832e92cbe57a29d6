using UnityEngine;

/// <summary>
/// Information panel of the clan castle: the player's clan, how many donated troops it holds out
/// of its capacity, and those troops.
/// </summary>
[AddComponentMenu("UI/Panels/PanelAllianceCenterBuildingInfo")]
class PanelAllianceCenterBuildingInfo : PanelBuildingInfoBase
{
    public UILabel clanName;

    public UILabel donateCount;

    public PanelTroopDonatedSlotList troopList;

    void OnEnable()
    {
        MsgCenter.GUICenter.AddListener((OnMsgDelegate)OnMsg, MsgInternalDefine.UIClan);
    }

    void OnDisable()
    {
        MsgCenter.GUICenter.RemoveListener((OnMsgDelegate)OnMsg, MsgInternalDefine.UIClan);
    }

    /// <summary>
    /// Troops donated while the panel is open are shown at once, as the attribute bars above show them.
    /// </summary>
    private void OnMsg(MsgBase msg)
    {
        UIClanMsg data = msg as UIClanMsg;
        if (this != null && data != null && data.msgType == MsgUIClanDefine.ClanTroopsRefreshed && Level.Instance.PlayerRole.AllianceCenter != null)
        {
            RefreshData(Level.Instance.PlayerRole.AllianceCenter);
        }
    }

    public override void RefreshData(BuildingBase building)
    {
        base.RefreshData(building);
        var center = building as BuildingAllianceCenter;
        if (center == null)
        {
            return;
        }
        ClanManager clan = Level.Instance.PlayerRole.ClanManager;
        clanName.text = clan.HasClan() ? clan.ClanName : Localization.instance.Get("ALLIANCE_NONE");
        donateCount.text = center.CurrentDonateCount + "/" + center.GetMaxDonateCount();
        troopList.RefreshItemsByData();
    }
}
