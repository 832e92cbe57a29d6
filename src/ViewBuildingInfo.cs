/*
 * Shows details of one selected building: a title, a level label, an attribute list and an
 * animated preview. It also shows one type-specific panel chosen from the building's runtime type.
 * OpenView records the building and starts ViewBase's show animation. ActiveAnim calls
 * RefreshView, which fills the shared widgets and turns on exactly one of the five panels.
 */
using AutoGenerate.Type;
using UnityEngine;

/// <summary>
/// building information of interface-level management of
/// </summary>
[AddComponentMenu("UI/Views/ViewBuildingInfo")]
class ViewBuildingInfo : ViewBase
{
    public UILabel title;

    /// <summary>
    /// building-level list of attributes
    /// </summary>
    public PanelAttributeList attributeList;

    public ItemBuildingAnim buildingAnim;

    public UILabel buildingLv;

    /// <summary>
    /// building-level management panel information
    /// </summary>
    public PanelBuildingInfoBase buildingInfo;

    /// <summary>
    /// The main panel level management information
    /// </summary>
    public PanelMainBuildingInfo mainBuildingInfo;

    public PanelDefenseBuildingInfo defenseBuildingInfo;

    public PanelTroopBuildingInfo troopBuildingInfo;

    public PanelAllianceCenterBuildingInfo allianceCenterBuildingInfo;

    private BuildingBase _selbuilding;

    protected override void Init()
    {
        base.Init();
    }

    public void OpenView(BuildingBase selbuilding)
    {
        // Must be set before ActiveAnim, because ActiveAnim calls RefreshView and RefreshView
        // dereferences this field.
        this._selbuilding = selbuilding;

        ActiveAnim();
    }

    public override void RefreshView()
    {
        base.RefreshView();

        attributeList.RefreshItemsByData(_selbuilding);
        buildingAnim.RefreshData(_selbuilding.BuildingType, _selbuilding.BuildingLevel);
        buildingLv.text = Localization.instance.Get("INFO_LEVEL") + " " + _selbuilding.BuildingLevel;

        // Branch order picks the panel: a building that matches the defense type is handled here,
        // before the camp and alliance center checks. The main-building panel is switched off in
        // every branch.
        if (_selbuilding as BuildingDefenseBase != null)
        {
            defenseBuildingInfo.gameObject.SetActive(true);
            mainBuildingInfo.gameObject.SetActive(false);
            buildingInfo.gameObject.SetActive(false);
            troopBuildingInfo.gameObject.SetActive(false);
            allianceCenterBuildingInfo.gameObject.SetActive(false);
            defenseBuildingInfo.RefreshData(_selbuilding);
        }
        else if (_selbuilding is BuildingCamp)
        {
            defenseBuildingInfo.gameObject.SetActive(false);
            mainBuildingInfo.gameObject.SetActive(false);
            buildingInfo.gameObject.SetActive(false);
            allianceCenterBuildingInfo.gameObject.SetActive(false);
            troopBuildingInfo.gameObject.SetActive(true);
            troopBuildingInfo.RefreshData(_selbuilding);
        }
        else if(_selbuilding is BuildingAllianceCenter)
        {
            // Requests a heartbeat refresh before the alliance center panel fills in its data.
            PlayerNetStateManager.ForceRefreshByHeartbeat();
            mainBuildingInfo.gameObject.SetActive(false);
            defenseBuildingInfo.gameObject.SetActive(false);
            buildingInfo.gameObject.SetActive(false);
            troopBuildingInfo.gameObject.SetActive(false);
            allianceCenterBuildingInfo.gameObject.SetActive(true);
            allianceCenterBuildingInfo.RefreshData(_selbuilding);
        }
        else
        {
            // Any building not matched above falls back to the generic info panel.
            mainBuildingInfo.gameObject.SetActive(false);
            defenseBuildingInfo.gameObject.SetActive(false);
            buildingInfo.gameObject.SetActive(true);
            troopBuildingInfo.gameObject.SetActive(false);
            allianceCenterBuildingInfo.gameObject.SetActive(false);
            buildingInfo.RefreshData(_selbuilding);
        }

        title.text = _selbuilding.BuildingName ;
    }
}
