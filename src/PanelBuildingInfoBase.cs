using UnityEngine;

/// <summary>
/// The part of the building information view below the attribute bars. The base shows the
/// building's description; the subclasses add what is special to their kind of building.
/// </summary>
[AddComponentMenu("UI/Panels/PanelBuildingInfoBase")]
class PanelBuildingInfoBase : PanelBase
{
    public UILabel description;

    public virtual void RefreshData(BuildingBase building)
    {
        description.text = building.BuildingInfo;
    }
}
