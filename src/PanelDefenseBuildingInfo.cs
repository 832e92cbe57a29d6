using AutoGenerate.Type;
using UnityEngine;

/// <summary>
/// Information panel of a defence: besides the description, its range, whether it hits one target
/// or an area, and which targets (ground, air) it attacks.
/// </summary>
[AddComponentMenu("UI/Panels/PanelDefenseBuildingInfo")]
class PanelDefenseBuildingInfo : PanelBuildingInfoBase
{
    public UILabel range;

    public UILabel damageType;

    public UILabel targetType;

    public override void RefreshData(BuildingBase building)
    {
        base.RefreshData(building);
        var defense = building as BuildingDefenseBase;
        if (defense == null)
        {
            return;
        }
        range.text = Localization.instance.Get("INFO_RANGE") + " " + defense.Range;
        damageType.text = Localization.instance.Get("DAMAGE_TYPE_" + defense.DamageType.ToString().ToUpper());
        targetType.text = Localization.instance.Get("TARGET_TYPE_" + defense.TargetType.ToString().ToUpper());
    }
}
