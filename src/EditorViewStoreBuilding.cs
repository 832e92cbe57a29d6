/*
 * Second level of the build store. It lists what can be placed for the sort chosen in
 * EditorViewStore and returns to the main editor view once something is placed. RefreshView builds
 * one entry per ObstacleType value for sort 100, or one per building define of the sort otherwise.
 * It hands the entries and the sort to EditorPanelBuildingStore, whose OnBuild reaches this view's
 * OnBuild through delOnBuild.
 */
using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;

internal class EditorViewStoreBuilding : ViewBase 
{
    public EditorPanelBuildingStore buildingStore;

    private int _buildingSort;
    private readonly List<BuildingDefines> _buildingDefineList = new List<BuildingDefines>();
    private readonly List<ItemDataBase> _dataList = new List<ItemDataBase>();

    protected override void Init()
    {
        base.Init();
        buildingStore.delOnBuild = OnBuild;
    }

    public override bool IsShowBackground()
    {
        return false;
    }

    public void Open()
    {
        ActiveAnim(true, false, false);
    }

    public override void RefreshView()
    {
        base.RefreshView();
        _dataList.Clear();
        // 100 matches the Sundry entry that EditorViewStore adds.
        if (_buildingSort == 100)
        {
            foreach (ObstacleType item in System.Enum.GetValues(typeof(ObstacleType)))
            {
                var data = new ItemBuildingData();
                data.lableText = item.ToString();
                data.type = (int)item;
                data.buildingNum = 1;
                // In both branches the limit is one above the count; for example, 3 existing
                // buildings give a limit of 4.
                data.limitNum = data.buildingNum + 1;
                _dataList.Add(data);
            }
        }
        else
        {
            Level.Instance.PlayerRole.GetBuildingDefineListBySortType(_buildingSort, _buildingDefineList);
            foreach (var item in _buildingDefineList)
            {
                var buildingType = item.BuildingType;
                var data = new ItemBuildingData();
                data.lableText = buildingType.ToString();
                data.type = (int)buildingType;
                // The count is the player's current number of buildings of this type.
                data.buildingNum = Level.Instance.PlayerRole.GetBuildingNumber(data.type);
                data.limitNum = data.buildingNum + 1;
                _dataList.Add(data);
            }
        }
        // Set before the refresh, so that the panel's OnBuild chooses between sundry and building
        // using this view's sort.
        buildingStore.buildSort = _buildingSort;
        buildingStore.RefreshItemsByData(_dataList, false);
    }

    public void SetBuildSort(int sort)
    {
        _buildingSort = sort;
    }

    private void OnBuild()
    {
        UIManager.Instance.GotoView(typeof(EditorViewInterface), false);
    }
}
