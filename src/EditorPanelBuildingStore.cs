/*
 * Grid of placeable entries. Each button reports its entry's type to OnBuild, which places a
 * sundry when buildSort is 100 and a building otherwise, then calls delOnBuild.
 */
using UnityEngine;
using System.Collections.Generic;

internal class EditorPanelBuildingStore : PanelGrid
{
    public DelOnBuild delOnBuild;

    public delegate void DelOnBuild();

    public int buildSort;

    protected override void FillDataByItemData(List<ItemDataBase> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            var item = _buttons[i] as ItemButton;
            if (item == null)
            {
                continue;
            }
            item.Active();
            item.SetLabelText(datas[i].lableText);
            // The entry's type is registered instead of a row index, so OnBuild receives the
            // building or obstacle type directly.
            item.SetBtnCallback(datas[i].type, OnBuild);
        }
    }

    private void OnBuild(int type)
    {
        DebugLog.Log("OnBuild " + type);
        if (buildSort == 100)
        {
            // A sundry is placed only when the current scene is a SceneEdit. If it is not, nothing
            // is built but delOnBuild still fires.
            var scen = Level.Instance.gameScene as SceneEdit;
            if (scen)
            {
                scen.BuildASundry(type);
            }
        }
        else
        {
            Level.Instance.gameScene.BuildABuilding(type);
        }
        if (delOnBuild != null)
        {
            delOnBuild();
        }
    }
}
