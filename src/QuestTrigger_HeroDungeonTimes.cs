/*
 * Supplies the localized quest text for this trigger type and saves and restores CompleteNum as
 * one int. Check and Goto are empty, so nothing in this class advances the count or sets
 * isTriggered.
 */
using System.IO;

public class QuestTrigger_HeroDungeonTimes : QuestTrigger {

    public QuestTrigger_HeroDungeonTimes(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
    }


    public override void Goto() {
    }

    protected override int Version {
        get {
            return 1;
        }
    }

    protected override void ParseTarget() {
    }

    public override string AnalyzeQuestString(string str) {
        // The text has no placeholders to fill, so the looked-up string is returned as is.
        return LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
    }

    protected override void ReadData(MemoryStream stream) {
        CompleteNum = RecordHelper.ReadInt(stream);
    }

    protected override void WriteData(MemoryStream stream) {
        RecordHelper.WriteInt(stream, CompleteNum);
    }
}
