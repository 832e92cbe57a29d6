/*
 * Top level of the editor's build store. RefreshView offers one entry per building sort the player
 * has, plus a Sundry entry with store type 100. Choosing an entry passes its value to
 * EditorViewStoreBuilding, opens that view and hides this one.
 */
using System.Collections.Generic;
using AutoGenerate.Type;

internal class EditorViewStore : ViewBase
{
    public PanelStore store;

    protected override void Init()
    {
        base.Init();

        store.delSelStoreType = OnBuilding;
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
        var storeSortList = Level.Instance.PlayerRole.GetBuildingSortList();
        var storeMainList = new List<ItemDataBase>();
        foreach (var item in storeSortList)
        {
            var data = new ItemStoreMainBtnData();
            data.icon = item.ToString();
            data.name = item.ToString();
            data.storeType = (int)item;
            data.delSel = OnBuilding;
            storeMainList.Add(data);
        }
        ItemStoreMainBtnData dataObstacle = new ItemStoreMainBtnData();
        dataObstacle.icon = "Sundry";
        dataObstacle.name = "Sundry";
        // 100 is the sort value that EditorViewStoreBuilding and EditorPanelBuildingStore test
        // for, switching from buildings to sundries.
        dataObstacle.storeType = 100;
        dataObstacle.delSel = OnBuilding;
        storeMainList.Add(dataObstacle);

        store.RefreshItemsByData(storeMainList, false);
    }

    /// <summary>
    /// SetBuildSort runs before Open, so the sort is in place before the building view is shown.
    /// </summary>
    void OnBuilding(int idx)
    {
        var view = UIManager.Instance.GetViewByType(typeof(EditorViewStoreBuilding)) as EditorViewStoreBuilding;
        if (view != null)
        {
            view.SetBuildSort(idx);
            view.Open();
        }
        DeActiveAnim();
    }
}
