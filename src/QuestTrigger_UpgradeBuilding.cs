/*
 * Completes when any building of the parsed type reaches a goal level. Check rescans the live
 * building list on each call, so progress is not persisted. Goto opens the upgrade view of the
 * building closest to, but still below, the goal.
 */
using System;
using System.IO;

public class QuestTrigger_UpgradeBuilding : QuestTrigger {
    protected int _buildingType;

    public QuestTrigger_UpgradeBuilding(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
        // A negative building type is never checked and stays untriggered.
        if (_buildingType < 0 || isTriggered) {
            return;
        }
        int maxLevel = 0;
        var buildings = Level.Instance.PlayerRole.BuildingList;
        if (buildings == null) {
            return;
        }
        foreach (var building in buildings) {
            if (building.BuildingType == _buildingType) {
                if (maxLevel < building.BuildingLevel) {
                    maxLevel = building.BuildingLevel;
                }
                // The first building at or above the goal latches the trigger and stops the scan,
                // so maxLevel may be incomplete, but it is then unused.
                if (building.BuildingLevel >= _targetNum) {
                    CompleteNum = _targetNum;
                    isTriggered = true;
                    QuestManager.DebugLog("UpgradeBuilding reached target " + building.BuildingLevel + ", " + _targetNum);
                    break;
                }
            }
        }
        if (!isTriggered) {
            // Progress shows the highest level of the type; for example, buildings at levels 2 and
            // 4 with a goal of 5 give CompleteNum 4.
            CompleteNum = maxLevel;
        }
    }


    public override void Goto() {
        if (isTriggered) {
            return;
        }
        var buildings = Level.Instance.PlayerRole.BuildingList;
        // The preferred building is one upgrade short of the goal (level goal-1), and that match
        // ends the search at once.
        var tmpLv = _targetNum - 1;
        BuildingBase tmpRb = null;
        int tmpLv1 = 0;
        foreach (var building in buildings) {
            if (building.BuildingType == _buildingType && building.BuildingLevel == tmpLv) {
                tmpRb = building;
                break;
            }
            // Otherwise the highest building below goal-1 is kept. For example, with a goal of 5
            // and levels 2, 3 and 6, level 3 is chosen. Since tmpLv1 starts at 0, level-0
            // buildings are never picked here, and if every building is at or above goal-1 with
            // none exactly there, Goto does nothing.
            if (building.BuildingType == _buildingType && building.BuildingLevel < tmpLv && tmpLv1 < building.BuildingLevel) {
                tmpLv1 = building.BuildingLevel;
                tmpRb = building;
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
        if (EnableDebug) {
            UnityEngine.Debug.LogWarning(_triggerType + "  " + id);
        }
        _buildingType = (int)Enum.Parse(typeof(AutoGenerate.Type.BuildingType), _target);
    }

    public override string AnalyzeQuestString(string str) {
        var result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
        result = result.Replace("$TargetNum", _targetNum.ToString());
        // Building names are looked up under the upper-case type name followed by "_NAME".
        result = result.Replace("$Target", Localization.instance.Get(((AutoGenerate.Type.BuildingType)_buildingType).ToString().ToUpper() + "_NAME"));
        return result;
    }

    /// <summary>
    /// Empty because Check rebuilds progress from the building list.
    /// </summary>
    protected override void ReadData(MemoryStream stream) {
    }

    protected override void WriteData(MemoryStream stream) {
    }
}
