/*
 * Fills the raid rows and shows the sum of their scores in the totalScore label.
 */
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("UI/Panels/PanelEnemyRaidList")]
class PanelEnemyRaidList : PanelGrid
{
    public UILabel totalScore;

    protected override void FillDataByItemData(List<ItemDataBase> data)
    {
        // Rows whose button is not an ItemEnemyRaidInfo are skipped and add nothing to the total.
        int totalScore = 0;
        for (int i = 0; i < data.Count; i++)
        {
            ItemEnemyRaidInfo btn = _buttons[i] as ItemEnemyRaidInfo;
            if (btn == null) continue;

            ItemEnemyRaidData iData = data[i] as ItemEnemyRaidData;
            btn.FillData(iData);

            totalScore += iData.score;
        }

        this.totalScore.text = totalScore + "";
    }
}
