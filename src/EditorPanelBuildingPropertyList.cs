/*
 * Fills the property grid. Each slot that is an EditorItemProperty is activated and bound to the
 * data at the same position, and other slots are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

internal class EditorPanelBuildingPropertyList : PanelGrid
{
    public UILabel buildingName;

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Expects _buttons to hold at least data.Count slots.
            var item = _buttons[i] as EditorItemProperty;
            if (item == null)
            {
                continue;
            }
            item.Active();
            item.FillData(data[i] as EditorItemPropertyData);
        }
    }
}
