/*
 * Tracks how much mana or gold the player has collected toward a quest goal. When the target is
 * Any, both resources count. ParseTarget turns the target name into a ResourceType value. OnUIMsg
 * adds the amount carried by each CollectMana or CollectGold quest message to CompleteNum, capped
 * at the goal, and Check latches isTriggered once the cap is reached. Goto opens the upgrade view
 * of the best matching building, AnalyzeQuestString builds the localized quest text, and
 * ReadData/WriteData persist CompleteNum as one int.
 */
using System;
using System.IO;

public class QuestTrigger_CollectResource : QuestTrigger {
    protected int _resourceType;

    /// <summary>
    /// Any (-1) lets one trigger accept both the mana and the gold messages; the other values are
    /// compared against _resourceType as ints.
    /// </summary>
    protected enum ResourceType {
        Any = -1,
        Mana = 1,
        Gold = 2,
        Energy = 3,
    }

    public QuestTrigger_CollectResource(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
        if (isTriggered) {
            return;
        }
        // Progress is only turned into completion here, not in OnUIMsg, so a quest finishes on the
        // first Check after the count reaches the goal.
        if (CompleteNum >= _targetNum) {
            CompleteNum = _targetNum;
            isTriggered = true;
            QuestManager.DebugLog("Collect Resource target " + (ResourceType)_resourceType + ", num " + CompleteNum + ", targetNum " + _targetNum);
        }
    }

    protected override void OnUIMsg(MsgBase note) {
        if (this == null || isTriggered) {
            return;
        }
        MsgQuest msg = note as MsgQuest;
        if (msg != null) {
            switch (msg.msgType) {
            case MsgQuestDefine.CollectMana:
                if (_resourceType == (int)ResourceType.Mana || _resourceType == (int)ResourceType.Any) {
                    // msgBody carries the collected amount, converted with Convert.ToInt32. For
                    // example, with a goal of 500 and 450 already counted, a gold message of 80
                    // gives 530, which the clamp below cuts back to 500.
                    CompleteNum += Convert.ToInt32(msg.msgBody);
                }
                // The clamp runs even for messages of a resource this trigger ignores, which keeps
                // CompleteNum from ever being shown above the goal.
                if (CompleteNum >= _targetNum) {
                    CompleteNum = _targetNum;
                }
                break;
            case MsgQuestDefine.CollectGold:
                if (_resourceType == (int)ResourceType.Gold || _resourceType == (int)ResourceType.Any) {
                    CompleteNum += Convert.ToInt32(msg.msgBody);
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
            // Building type 4 is wanted when gold counts and type 5 when mana counts; an Any
            // target accepts both.
            if ((building.BuildingType == 4
                && (_resourceType == (int)ResourceType.Gold || _resourceType == (int)ResourceType.Any))
                || (building.BuildingType == 5
                    && (_resourceType == (int)ResourceType.Mana || _resourceType == (int)ResourceType.Any))) {
                // The null test takes the first match even at level 0, and the strict > keeps the
                // earliest building when levels tie. If nothing matches, Goto does nothing.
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
        _resourceType = (int)Enum.Parse(typeof(ResourceType), _target);
    }

    public override string AnalyzeQuestString(string str) {
        string result;
        if (_resourceType == (int)ResourceType.Any) {
            // The "2" suffix selects the text variant used for an Any target, whose "$Target"
            // placeholder is then left untouched.
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str + "2");
        } else {
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
        }
        // "$TargetNum" must be replaced before "$Target", because "$Target" is a prefix of it. The
        // other order would turn "$TargetNum" into the resource name followed by "Num".
        result = result.Replace("$TargetNum", _targetNum.ToString());
        if (_resourceType != (int)ResourceType.Any) {
            result = result.Replace("$Target", Localization.instance.Get("RESOURCE_" + ((ResourceType)_resourceType).ToString().ToUpper()));
        }
        return result;
    }

    protected override void ReadData(MemoryStream stream) {
        // Reads exactly the one int that WriteData writes, so the two must change together.
        CompleteNum = RecordHelper.ReadInt(stream);
    }

    protected override void WriteData(MemoryStream stream) {
        RecordHelper.WriteInt(stream, CompleteNum);
    }
}
