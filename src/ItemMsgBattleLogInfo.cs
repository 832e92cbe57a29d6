using UnityEngine;

/// <summary>
/// One defence log row: who attacked and when, whether the base held, the stars and resources the
/// attacker took and the fame it cost or earned. Replay plays the stored battle, revenge attacks
/// the attacker back, and a tap on the row asks the panel for the visit button.
/// </summary>
[AddComponentMenu("UI/Items/ItemMsgBattleLogInfo")]
class ItemMsgBattleLogInfo : ItemBase
{
    public UILabel attackerName;
    public UILabel attackerLevel;
    public UILabel attackTime;
    public UILabel result;
    public UISprite[] stars;
    public UILabel lostGold;
    public UILabel lostMana;
    public UILabel fame;
    public GameObject newTip;
    public ItemButton btnReplay;
    public ItemButton btnRevenge;

    private BattleReportLog _log;

    public void FillData(ItemMsgBattleLogInfoData data)
    {
        _log = data.log;
        BattleReport report = _log.report;

        attackerName.text = _log.attackerName;
        attackerLevel.text = _log.attackerLevel.ToString();
        // attackTime is in milliseconds, as for the enemy raid list.
        attackTime.text = TimerManager.GetTimePassedDesc((TimerManager.GetMillisecondFromNow() - _log.attackTime) / 1000);
        if (newTip != null)
        {
            newTip.SetActive(!_log.bRead);
        }

        // These are defence logs: the attacker's victory is the player's defeat.
        bool defended = report == null || !report.bVictory;
        result.text = Localization.instance.Get(defended ? "DEFENSE_SUCCESS" : "DEFENSE_FAILED");
        result.color = defended ? ItemDataBase.greenColor : Color.red;
        int starNum = report != null ? report.starNum : 0;
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(i < starNum);
        }
        lostGold.text = report != null && report.gold > 0 ? "-" + report.gold : "0";
        lostMana.text = report != null && report.energy > 0 ? "-" + report.energy : "0";
        if (report != null)
        {
            fame.text = defended ? "+" + report.Fame_def_win : "-" + System.Math.Abs((int)report.Fame_def_lost);
        }
        else
        {
            fame.text = string.Empty;
        }

        btnReplay.gameObject.SetActive(_log.bHasReplay);
        btnReplay.SetBtnCallback(_log.battleId, OnReplay);
        btnRevenge.gameObject.SetActive(_log.bCanRevenge);
        btnRevenge.SetBtnCallback(_log.battleId, OnRevenge);
        NGUITools.AddWidgetCollider(gameObject);
    }

    private void OnReplay(int idx)
    {
        BattleLogManager.Instance.SendGetBattleReplay((short)idx);
    }

    private void OnRevenge(int idx)
    {
        BattleLogManager.Instance.RequestAttackPlayer(_log.attackerUid, (short)idx);
    }

    /// <summary>
    /// Opens the visit button for the attacker, placed at this row's world height.
    /// </summary>
    private void OnClick()
    {
        if (_log == null)
        {
            return;
        }
        UIClanMsg.SendUIClanMsg(MsgUIClanDefine.PopupVisit,
                                new UIClanMsg.PopupVisitData()
                                    {
                                        PlayerId = _log.attackerUid,
                                        PositionY = transform.position.y
                                    });
    }

    public override void SetBtnEnable(bool bEnable)
    {
        btnReplay.SetClickEnable(bEnable);
        btnRevenge.SetClickEnable(bEnable);
    }
}
