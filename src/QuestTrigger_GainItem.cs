/*
 * Counts item gains of one equipment type, or of any type when the parsed target is -1, toward a
 * quest goal. OnUIMsg adds one per matching GainItem message, and Check caps the count at the goal
 * and latches isTriggered. Goto opens the inventory, and the count is saved and restored as one
 * int.
 */
using System;
using System.IO;

public class QuestTrigger_GainItem : QuestTrigger {
    protected int _itemType;

    public QuestTrigger_GainItem(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
        if (isTriggered) {
            return;
        }
        if (CompleteNum >= _targetNum) {
            CompleteNum = _targetNum;
            isTriggered = true;
            QuestManager.DebugLog("item " + (AutoGenerate.Type.EquipType)_itemType + "num" + _targetNum);
        }
    }

    protected override void OnUIMsg(MsgBase note) {
        if (this == null || isTriggered) {
            return;
        }
        MsgQuest msg = note as MsgQuest;
        if (msg != null) {
            switch (msg.msgType) {
            case MsgQuestDefine.GainItem:
                // msgBody holds the gained item's type id; each matching message adds exactly 1,
                // whatever quantity it may stand for. Nothing clamps here, so CompleteNum can pass
                // the goal until the next Check cuts it back.
                if (_itemType == -1 || _itemType == Convert.ToInt32(msg.msgBody)) {
                    CompleteNum++;
                }
                break;
            }
        }
    }


    public override void Goto() {
        if (isTriggered) {
            return;
        }
        QuestGotoHelp.GotoInventoryView();
    }

    protected override int Version {
        get {
            return 1;
        }
    }

    protected override void ParseTarget() {
        _itemType = (int)Enum.Parse(typeof(AutoGenerate.Type.EquipType), _target);
    }

    public override string AnalyzeQuestString(string str) {
        string result;
        if (_itemType == -1) {
            // The "3" suffix selects the "any item" text variant for a -1 target.
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str + "3");
        } else {
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
        }
        // Replaced before "$Target" so the shorter placeholder cannot eat the start of
        // "$TargetNum".
        result = result.Replace("$TargetNum", _targetNum.ToString());
        result = result.Replace("$Target", Localization.instance.Get(((AutoGenerate.Type.EquipType)_itemType).ToString().ToUpper()));
        return result;
    }

    protected override void ReadData(MemoryStream stream) {
        CompleteNum = RecordHelper.ReadInt(stream);
    }

    protected override void WriteData(MemoryStream stream) {
        RecordHelper.WriteInt(stream, CompleteNum);
    }
}
