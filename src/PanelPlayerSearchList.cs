/*
 * Lists player search results, copying each player's uid, name, level and fame into row data in
 * the same order as the input.
 */
using UnityEngine;
using System.Collections.Generic;
using Message;

[AddComponentMenu("UI/Panels/PanelPlayerSearchList")]
class PanelPlayerSearchList : PanelGrid
{
    public void RefreshItemsByData(List<PlayerInfoMacro> playerInfos)
    {
        List<ItemDataBase> data = new List<ItemDataBase>();

        for (int i = 0; i < playerInfos.Count; i++)
        {
            ItemPlayerInfoData itemData = new ItemPlayerInfoData();
            itemData.playerUID = playerInfos[i].Uid;
            itemData.playerName = playerInfos[i].Name;
            itemData.playerLv = playerInfos[i].Level;
            itemData.playerFame = playerInfos[i].Fame;
            data.Add(itemData);
        }

        RefreshItemsByData(data, false);
    }

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Rows map to buttons by index, and buttons of any other type are skipped.
            ItemPlayerInfo btn = _buttons[i] as ItemPlayerInfo;
            if (btn == null) continue;
            btn.FillData(data[i] as ItemPlayerInfoData);
        }
    }
}
