/*
 * Adds up fame amounts reported by GetFame quest messages toward a goal, capping the running total
 * at the goal. Check turns a full total into a latched isTriggered, Goto opens the attack view,
 * and the total is saved and restored as one int.
 */
using System;
using System.IO;

public class QuestTrigger_GetFame : QuestTrigger {

    public QuestTrigger_GetFame(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
        if (isTriggered) {
            return;
        }
        if (CompleteNum >= _targetNum) {
            CompleteNum = _targetNum;
            isTriggered = true;
            QuestManager.DebugLog("Fame get , num "
                + CompleteNum + ", targetNum " + _targetNum);
        }
    }

    protected override void OnUIMsg(MsgBase note) {
        if (this == null || isTriggered) {
            return;
        }
        MsgQuest msg = note as MsgQuest;
        if (msg != null) {
            switch (msg.msgType) {
            case MsgQuestDefine.GetFame:
                // msgBody is the fame gained, converted with Convert.ToInt32; for example, 90 + 30
                // against a goal of 100 is stored as 100.
                CompleteNum += Convert.ToInt32(msg.msgBody);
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
        QuestGotoHelp.GotoAttackView();
    }

    protected override int Version {
        get {
            return 1;
        }
    }

    /// <summary>
    /// Empty because any fame counts, so the target string is not used.
    /// </summary>
    protected override void ParseTarget() {
    }

    public override string AnalyzeQuestString(string str) {
        // Only the goal count is substituted; this text has no "$Target" placeholder to fill.
        return LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str).Replace("$TargetNum", _targetNum.ToString());
    }

    protected override void ReadData(MemoryStream stream) {
        CompleteNum = RecordHelper.ReadInt(stream);
    }

    protected override void WriteData(MemoryStream stream) {
        RecordHelper.WriteInt(stream, CompleteNum);
    }
}
