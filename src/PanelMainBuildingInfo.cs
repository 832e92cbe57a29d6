using UnityEngine;

/// <summary>
/// Information panel of the main building; it shows the description like the generic panel.
/// </summary>
[AddComponentMenu("UI/Panels/PanelMainBuildingInfo")]
class PanelMainBuildingInfo : PanelBuildingInfoBase
{
}
