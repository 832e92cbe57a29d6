/*
 * Counts soldiers produced toward a goal. The target can name one troop type and optionally a
 * minimum research level for that troop. ParseTarget splits the target into type and level, and
 * OnUIMsg adds 1 for each ProduceSoldier message that passes both tests. Check caps the count and
 * latches completion once a research center manager exists. Goto opens the upgrade view of the
 * highest-level type 8 building, and the count is persisted as one int.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

public class QuestTrigger_ProduceSoldier : QuestTrigger {
    protected int _soldierType;
    protected int _soldierLv;

    public QuestTrigger_ProduceSoldier(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
        if (isTriggered) {
            return;
        }
        // Completion waits until the research center manager exists, even when the count already
        // meets the goal.
        if (Level.Instance.PlayerRole.ResearchCenterManager == null) {
            return;
        }
        if (CompleteNum >= _targetNum) {
            CompleteNum = _targetNum;
            isTriggered = true;
            QuestManager.DebugLog("BuildBuilding reached target " + (AutoGenerate.Type.TroopName)_soldierType + ", lv " + _soldierLv + ", targetNum " + _targetNum);
        }
    }

    protected override void OnUIMsg(MsgBase note) {
        if (this == null || isTriggered) {
            return;
        }
        MsgQuest msg = note as MsgQuest;
        if (msg != null) {
            switch (msg.msgType) {
            case MsgQuestDefine.ProduceSoldier:
                // For a specific troop, production counts only while that troop's researched level
                // is at least _soldierLv; with no level given, _soldierLv is -1 and any level
                // passes.
                if (_soldierType == -1 || Level.Instance.PlayerRole.ResearchCenterManager.GetTroopData(_soldierType).Level >= _soldierLv) {
                    // msgBody holds the produced troop id, which must equal the parsed type unless
                    // the target is -1.
                    if (_soldierType == -1 || Convert.ToInt32(msg.msgBody) == _soldierType) {
                        CompleteNum++;
                    }
                }
                if (CompleteNum >= _targetNum) {
                    CompleteNum = _targetNum;
                }
                break;
            }
        }
    }


    public override void Goto() {
        if (isTriggered) {
            return;
        }
        var buildings = Level.Instance.PlayerRole.BuildingList;
        var tmpLv = 0;
        BuildingBase tmpRb = null;
        foreach (var building in buildings) {
            if (building.BuildingType == 8) {
                // The null test takes the first type 8 building even at level 0, and the strict >
                // keeps the earliest one on ties.
                if (tmpRb == null || building.BuildingLevel > tmpLv) {
                    tmpRb = building;
                    tmpLv = tmpRb.BuildingLevel;
                }
            }
        }
        if (tmpRb != null) {
            QuestGotoHelp.GotoUpdateBuilding(tmpRb);
        }
    }

    protected override int Version {
        get {
            return 1;
        }
    }

    protected override void ParseTarget() {
        // The target is split on '[', ',' or ']'. For example, a target of the form Name[3] yields
        // "Name", "3" and a trailing empty string, giving a type of Name and a level of 3. A bare
        // name yields one part, so the level stays -1.
        var strs = Regex.Split(_target, @"[\[,\]]");
        QuestManager.DebugLog("parse target:");
        foreach (var str in strs) {
            QuestManager.DebugLog(str);
        }
        _soldierType = -1;
        if (strs.Length >= 1) {
            // Enum.Parse throws if the first part is not a TroopName member name or number.
            _soldierType = (int)Enum.Parse(typeof(AutoGenerate.Type.TroopName), strs[0]);
        }
        _soldierLv = -1;
        if (strs.Length >= 2) {
            _soldierLv = int.Parse(strs[1]);
        }
    }

    public override string AnalyzeQuestString(string str) {
        string result;
        // The level-specific "2" variant wins over the "any troop" "3" variant when both could
        // apply.
        if (_soldierLv != -1) {
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str + "2");
        } else if (_soldierType == -1) {
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str + "3");
        } else {
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
        }
        result = result.Replace("$TargetNum", _targetNum.ToString());
        result = result.Replace("$Target", Localization.instance.Get("TROOP_DETAIL_TROOPNAME_" + ((AutoGenerate.Type.TroopName)_soldierType).ToString().ToUpper()));
        // Filled last with the required level, or with -1 when the target gave none.
        result = result.Replace("&Lv", _soldierLv.ToString());
        return result;
    }

    protected override void ReadData(MemoryStream stream) {
        CompleteNum = RecordHelper.ReadInt(stream);
    }

    protected override void WriteData(MemoryStream stream) {
        RecordHelper.WriteInt(stream, CompleteNum);
    }
}
