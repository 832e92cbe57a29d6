/*
 * A grid of quest rewards that fills each ItemQuestReward slot with the ItemQuestRewardData at the
 * same index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Views/ViewQuestDetail")]
class PanelQuestRewards : PanelGrid
{
    protected override void FillDataByItemData(List<ItemDataBase> datas)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            var item = _buttons[i] as ItemQuestReward;
            if (item != null)
            {
                item.FillData(datas[i] as ItemQuestRewardData);
            }
        }
    }
}
