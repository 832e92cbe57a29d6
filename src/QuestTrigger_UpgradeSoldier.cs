/*
 * Completes when one troop type's research level reaches a goal. Check reads that level from the
 * research center manager on each call, so progress is not persisted. Goto opens the upgrade view
 * of the first building of type 2.
 */
using System;
using System.IO;

public class QuestTrigger_UpgradeSoldier : QuestTrigger {
    protected int _soldierType;

    public QuestTrigger_UpgradeSoldier(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
        if (_soldierType < 0 || isTriggered) {
            return;
        }
        // Until the manager and the troop's data both exist, Check leaves CompleteNum and the
        // trigger unchanged.
        if (Level.Instance.PlayerRole.ResearchCenterManager == null
            || Level.Instance.PlayerRole.ResearchCenterManager.GetTroopData(_soldierType) == null) {
            return;
        }
        // The current research level is the progress; for example, level 4 against a goal of 3 is
        // stored as 3 and latches the trigger.
        CompleteNum = Level.Instance.PlayerRole.ResearchCenterManager.GetTroopData(_soldierType).Level;
        if (CompleteNum >= _targetNum) {
            CompleteNum = _targetNum;
            isTriggered = true;
            QuestManager.DebugLog(((AutoGenerate.Type.TroopName)_soldierType) + "reach lv" + _targetNum);
        }
    }


    public override void Goto() {
        if (isTriggered) {
            return;
        }
        var buildings = Level.Instance.PlayerRole.BuildingList;
        BuildingBase tmpBuilding = null;
        foreach (var building in buildings) {
            // The first building of this type is taken, with no level comparison.
            if (building.BuildingType == 2) {
                tmpBuilding = building;
                break;
            }
        }
        if (tmpBuilding != null) {
            QuestGotoHelp.GotoUpdateBuilding(tmpBuilding);
        }
    }

    protected override int Version {
        get {
            return 1;
        }
    }

    protected override void ParseTarget() {
        _soldierType = (int)Enum.Parse(typeof(AutoGenerate.Type.TroopName), _target);
    }

    public override string AnalyzeQuestString(string str) {
        var result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
        result = result.Replace("$TargetNum", _targetNum.ToString());
        result = result.Replace("$Target", Localization.instance.Get("TROOP_DETAIL_TROOPNAME_" + ((AutoGenerate.Type.TroopName)_soldierType).ToString().ToUpper()));
        return result;
    }

    /// <summary>
    /// Empty because the level is reread from the research center manager on each Check.
    /// </summary>
    protected override void ReadData(MemoryStream stream) {
    }

    protected override void WriteData(MemoryStream stream) {
    }
}
