/*
 * Provides only the localized quest text for this trigger type. Check, Goto and persistence are
 * all empty, so this class keeps no progress of its own.
 */
using System.IO;

public class QuestTrigger_PlayerPlayTime : QuestTrigger {

    public QuestTrigger_PlayerPlayTime(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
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
        return LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
    }

    protected override void ReadData(MemoryStream stream) {
    }

    protected override void WriteData(MemoryStream stream) {
    }
}
