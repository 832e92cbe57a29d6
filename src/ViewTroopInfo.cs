/*
 * Shows a troop type's icon, its localized name with the current research level, and attribute and
 * property lists for the player's role. OpenView stores the troop type and starts the open
 * animation, and RefreshView reads that stored type.
 */
using UnityEngine;
using NDataType = AutoGenerate.Type;
using Message;

[AddComponentMenu("UI/Views/ViewTroopInfo")]
class ViewTroopInfo : ViewBase
{   
    public UILabel title;
    public PanelTroopAttributeList attributeList;
    public UISprite troopIcon;
    public PanelTroopPropertyList propertyList;
    BuildingBase _selBuilding;
    int _troopType;

    protected override void Init()
    {
        base.Init();
    }

    public override float ZPos
    {
        get
        {
            return -80f;
        }
    }

    public void OpenView(BuildingBase building, int troopType)
    {
        _selBuilding = building;
        _troopType = troopType;
        ActiveAnim(true);
    }

    public override void RefreshView()
    {
        base.RefreshView();

        Role role = Level.Instance.PlayerRole;

        TroopData troopData = role.ResearchCenterManager.GetTroopData(_troopType);
        
        attributeList.RefreshItemsByData(role, _troopType);

        // The troop enum member name is used both as the sprite name and as the suffix of the
        // localization key, so all three must match.
        string iconName = ((NDataType.TroopName)_troopType).ToString();

        troopIcon.spriteName = iconName;
        troopIcon.MakePixelPerfect();

        // troopData comes from the research manager, so the level shown is the researched level,
        // not a building level.
        title.text = Localization.instance.Get("TROOP_DETAIL_TROOPNAME_" + iconName) + "(" + Localization.instance.Get("HERO_LEVEL") + troopData.Level + ")";

        propertyList.RefreshItemsByData(role.GetSoldierInfo(_troopType));
    }
}
