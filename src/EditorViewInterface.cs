/*
 * Main editor view. Its buttons open the building store, toggle edit menus on all buildings and
 * sundries, or open the save and open windows. Active prepares three property rows and hides the
 * panel. OnEditBuildingProperty fills the rows from a BuildingRecord and shows them, and a
 * submitted row returns through ChangeBuildingPropertyDel, which writes the parsed value into that
 * record or into every building of its type. OnUpdate recomputes the gold and mana totals. Row
 * titles act as keys and must match exactly across these methods.
 */
using System.Collections.Generic;
using AutoGenerate.Type;

internal class EditorViewInterface : ViewBase
{
    public ItemButton btnCreateBuilding;
    public ItemButton btnRemoveBuilding;
    public ItemButton btnSave;
    public ItemButton btnOpen;

    public EditorPanelBuildingPropertyList buildingPropertyList;
    public UILabel totalGold;
    public UILabel totalEnergy;

    private BuildingRecord _buildingRecord;
    /// <summary>
    /// When true, edits go to every building whose type matches the selected record, not only to
    /// that record.
    /// </summary>
    private bool _bChangeAllBuilding;
    private readonly List<ItemDataBase> _datas = new List<ItemDataBase>();
    /// <summary>
    /// Scratch list that both OnUpdate and ChangeBuildingPropertyDel refill. Neither method relies
    /// on its contents from an earlier call.
    /// </summary>
    private readonly List<BuildingBase> _buildingList = new List<BuildingBase>();

    protected override void Init()
    {
        base.Init();
        btnCreateBuilding.SetBtnCallback(0, OnCreateBuilding);
        btnRemoveBuilding.SetBtnCallback(0, OnRemoveBuilding);
        btnSave.SetBtnCallback(0, OnSave);
        btnOpen.SetBtnCallback(0, OnOpen);
    }

    public override void Active(bool bSwitchView = true)
    {
        base.Active(bSwitchView);
        // Rows are rebuilt on each activation, so the list holds exactly three entries, in Level,
        // Gold, Mana order.
        _datas.Clear();
        var data = new EditorItemPropertyData();
        data.title = "Level:";
        data.value = string.Empty;
        _datas.Add(data);
        data = new EditorItemPropertyData();
        data.title = "Gold:";
        data.value = string.Empty;
        _datas.Add(data);
        data = new EditorItemPropertyData();
        data.title = "Mana:";
        data.value = string.Empty;
        _datas.Add(data);
        foreach (var item in _datas)
        {
            (item as EditorItemPropertyData).del = ChangeBuildingPropertyDel;
        }
        // The rows are bound here, and the panel stays hidden until a building is chosen for
        // editing.
        buildingPropertyList.RefreshItemsByData(_datas, false);
        buildingPropertyList.DeActive();
    }

    public void OnEditBuildingProperty(BuildingRecord record, bool allBuilding)
    {
        _bChangeAllBuilding = allBuilding;
        buildingPropertyList.Active();
        // The stored type number is cast to BuildingType, so the header shows the enum member's
        // name.
        buildingPropertyList.buildingName.text = ((BuildingType)record.buildingType).ToString();
        foreach (var item in _datas)
        {
            var data = item as EditorItemPropertyData;
            if (null == data)
            {
                continue;
            }
            // Rows are matched by title text; a row with any other title keeps its value.
            switch (data.title)
            {
                case "Level:":
                    data.value = "" + record.level;
                    break;
                case "Gold:":
                    data.value = "" + record.gold;
                    break;
                case "Mana:":
                    data.value = "" + record.mana;
                    break;
                default:
                    break;
            }
        }

        buildingPropertyList.RefreshItemsByData(_datas, false);
        // The record is kept so that later edits know which record, or which building type, they
        // apply to.
        _buildingRecord = record;
    }

    public void OnHideEditBuildingProperty()
    {
        buildingPropertyList.DeActive();
        _buildingRecord = null;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Totals are rebuilt from zero on each update, and buildings without a record add nothing.
        // Example: records with gold 10 and 25 show 35.
        _buildingList.Clear();
        Level.Instance.PlayerRole.GetAllBuilding(_buildingList);
        var gold = 0.0f;
        var mana = 0.0f;
        foreach (var buildingBase in _buildingList)
        {
            if (buildingBase.buildingRecord == null)
            {
                continue;
            }
            gold += buildingBase.buildingRecord.gold;
            mana += buildingBase.buildingRecord.mana;
        }
        totalGold.text = gold.ToString();
        totalEnergy.text = mana.ToString();
    }

    private void ChangeBuildingPropertyDel(string type, string value)
    {
        // The value must parse as a short for "Level:" and as an int for "Gold:" and "Mana:".
        // Otherwise Parse throws on the first use and no record changes.
        if (_bChangeAllBuilding)
        {
            // Expects _buildingRecord to have been set by OnEditBuildingProperty. The shared list
            // is refilled with buildings of that record's type.
            Level.Instance.PlayerRole.GetAllBuildingByType(_buildingRecord.buildingType, _buildingList, false);
            switch (type)
            {
                case "Level:":
                    foreach (var item in _buildingList)
                    {
                        item.buildingRecord.level = short.Parse(value);
                    }
                    break;
                case "Gold:":
                    foreach (var item in _buildingList)
                    {
                        item.buildingRecord.gold = int.Parse(value);
                    }
                    break;
                case "Mana:":
                    foreach (var item in _buildingList)
                    {
                        item.buildingRecord.mana = int.Parse(value);
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Only the record passed to OnEditBuildingProperty changes on this path.
            switch (type)
            {
                case "Level:":
                    _buildingRecord.level = short.Parse(value);
                    break;
                case "Gold:":
                    _buildingRecord.gold = int.Parse(value);
                    break;
                case "Mana:":
                    _buildingRecord.mana = int.Parse(value);
                    break;
                default:
                    break;
            }
        }

    }

    private void OnCreateBuilding(int idx)
    {
        UIManager.Instance.EnterView(typeof(EditorViewStore));
    }

    private void OnRemoveBuilding(int idx)
    {
        // A new list is used here instead of _buildingList, which OnUpdate also refills.
        var list = new List<BuildingBase>();
        Level.Instance.PlayerRole.GetAllBuilding(list);
        foreach (var building in list)
        {
            building.ToggleEditorBuildMenu();
        }

        foreach (var item in Level.Instance.PlayerRole.SundriesManager.SundryList)
        {
            item.ToggleEditorBuildMenu();
        }


        buildingPropertyList.DeActive();
    }

    private void OnSave(int idx)
    {
        UIManager.Instance.EnterView(typeof(EditorViewSaveWindow));
        buildingPropertyList.DeActive();
    }

    private void OnOpen(int idx)
    {
        UIManager.Instance.EnterView(typeof(EditorViewOpenWindow));
        buildingPropertyList.DeActive();
    }
}
