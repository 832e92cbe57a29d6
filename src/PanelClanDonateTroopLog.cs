/*
 * Moves the popup to the given row height and fills its grid with one row per donated troop. Each
 * AllianceTroopMacro is wrapped in an ItemDataBase and unwrapped again in FillDataByItemData. A
 * null array gives an empty list.
 */
using System.Collections.Generic;
using Message;
using UnityEngine;

/// <summary>
/// Popup beside a donation message: the troops that donation brought, placed at the message row.
/// </summary>
[AddComponentMenu("UI/Panels/PanelClanDonateTroopLog")]
class PanelClanDonateTroopLog : PanelGrid
{
    public void RefreshForDonate(AllianceTroopMacro[] troops, float positionY)
    {
        Active();
        Vector3 pos = transform.position;
        // Only the height changes; x and z stay where they are.
        pos.y = positionY;
        transform.position = pos;

        var datas = new List<ItemDataBase>();
        if (troops != null)
        {
            foreach (AllianceTroopMacro troop in troops)
            {
                datas.Add(new ItemDataBase { objectData = troop });
            }
        }
        RefreshItemsByData(datas, false);
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            var item = _buttons[i] as ItemClanDonateTroopLog;
            if (item == null) continue;
            item.FillData(data[i].objectData as AllianceTroopMacro);
        }
    }

    public void OnHide()
    {
        DeActive();
    }
}
