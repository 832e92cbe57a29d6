/*
 * Completes once the player belongs to a clan, by reading clan membership on each Check rather
 * than counting messages. Goto opens the upgrade view of the first building of type 3. Nothing is
 * persisted, because the state is recomputed from the live clan manager.
 */
using System.IO;

public class QuestTrigger_JoinClan : QuestTrigger {

    public QuestTrigger_JoinClan(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
        if (isTriggered) {
            return;
        }
        if (Level.Instance.PlayerRole.ClanManager.HasClan()) {
            // Membership sets the count to 1; with the usual goal of 1 the block below then
            // latches the trigger. Leaving a clan does not reset a count already set.
            CompleteNum = 1;
        }
        if (CompleteNum >= _targetNum) {
            CompleteNum = _targetNum;
            isTriggered = true;
            QuestManager.DebugLog("Clan num"
                + CompleteNum + ", targetNum " + _targetNum);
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
            if (building.BuildingType == 3) {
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
    }

    public override string AnalyzeQuestString(string str) {
        return LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
    }

    /// <summary>
    /// Empty because Check derives progress from current clan state instead of a saved count.
    /// </summary>
    protected override void ReadData(MemoryStream stream) {
    }

    protected override void WriteData(MemoryStream stream) {
    }
}
