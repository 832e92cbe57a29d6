using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shown on return to the base after it was attacked: each unread attack with the attacker, when
/// it happened and the fame it won or cost, the sum of that fame, and the gold and mana lost. The
/// log button opens the battle log of the message center.
/// </summary>
[AddComponentMenu("UI/Views/ViewEnemyRaid")]
class ViewEnemyRaid : ViewBase
{
    public PanelEnemyRaidList raidList;
    public UILabel lostGold;
    public UILabel lostMana;
    public ItemButton btnBattleLog;

    protected override void Init()
    {
        base.Init();
        btnBattleLog.SetBtnCallback((int)ViewMsgCenter.StateType.BattleLog, OnBattleLog);
    }

    public void OpenView()
    {
        ActiveAnim();
    }

    public override void RefreshView()
    {
        base.RefreshView();
        var datas = new List<ItemDataBase>();
        int gold = 0;
        int mana = 0;
        foreach (BattleReportLog log in BattleLogManager.Instance.GetBattleReportLogs())
        {
            if (log.bRead || log.report == null)
            {
                continue;
            }
            BattleReport report = log.report;
            // Defence logs: the attacker's victory costs the player fame, a failed attack earns it.
            int score = report.bVictory ? -System.Math.Abs((int)report.Fame_def_lost) : report.Fame_def_win;
            datas.Add(new ItemEnemyRaidData
                {
                    lv = log.attackerLevel,
                    enemyName = log.attackerName,
                    raidTime = log.attackTime,
                    score = score
                });
            gold += report.gold;
            mana += report.energy;
        }
        raidList.RefreshItemsByData(datas, false);
        lostGold.text = gold > 0 ? "-" + gold : "0";
        lostMana.text = mana > 0 ? "-" + mana : "0";
    }

    private void OnBattleLog(int idx)
    {
        var view = UIManager.Instance.GetViewByType(typeof(ViewMsgCenter)) as ViewMsgCenter;
        if (view != null)
        {
            view.OpenView(idx);
        }
    }
}
