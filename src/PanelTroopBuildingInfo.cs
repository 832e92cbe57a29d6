using UnityEngine;

/// <summary>
/// Information panel of an army camp: how full the camps are and the troops they hold.
/// </summary>
[AddComponentMenu("UI/Panels/PanelTroopBuildingInfo")]
class PanelTroopBuildingInfo : PanelBuildingInfoBase
{
    public UILabel capacity;

    public PanelTroopTrainedSlotList troopList;

    public override void RefreshData(BuildingBase building)
    {
        base.RefreshData(building);
        var camp = building as BuildingCamp;
        if (camp == null)
        {
            return;
        }
        int max = camp.GetMaxCapacity();
        capacity.text = Localization.instance.Get("INFO_TROOP_CAPACITY") + " " + (max - camp.GetLeftCapacity()) + "/" + max;
        troopList.RefreshItemsByData(building.Role);
    }
}
