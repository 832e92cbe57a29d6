/*
 * Counts battles fought with one hero, or with any hero when the parsed target is -1. Each
 * HeroBattle quest message naming a matching hero adds 1, capped at the goal, and Check latches
 * isTriggered when the goal is met. Goto either opens the hero list for the required hero or goes
 * straight to the attack view. The count is persisted as one int.
 */
using System;
using System.IO;

public class QuestTrigger_HeroBattleTimes : QuestTrigger {
    protected int _heroType;

    public QuestTrigger_HeroBattleTimes(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) { }

    public override void Check() {
        if (isTriggered) {
            return;
        }
        if (CompleteNum >= _targetNum) {
            CompleteNum = _targetNum;
            isTriggered = true;
            QuestManager.DebugLog("Battle num " + _targetNum);
        }
    }

    protected override void OnUIMsg(MsgBase note) {
        if (this == null || isTriggered) {
            return;
        }
        MsgQuest msg = note as MsgQuest;
        if (msg != null) {
            switch (msg.msgType) {
            case MsgQuestDefine.HeroBattle:
                // msgBody holds the id of the hero who fought, compared against the HeroName value
                // parsed from the target.
                if (_heroType == -1 || _heroType == Convert.ToInt32(msg.msgBody)) {
                    CompleteNum++;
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
        // The hero list is opened only when a specific hero is required and a different hero is
        // active. A -1 target, or the right hero already active, goes straight to the attack view.
        if (_heroType > 0 && Level.Instance.PlayerRole.currentActiveHeroName != _heroType) {
            QuestGotoHelp.GotoHeroListView(_heroType);
        } else {
            QuestGotoHelp.GotoAttackView();
        }
    }

    protected override int Version {
        get {
            return 1;
        }
    }

    protected override void ParseTarget() {
        _heroType = (int)Enum.Parse(typeof(AutoGenerate.Type.HeroName), _target);
    }

    public override string AnalyzeQuestString(string str) {
        string result;
        // The "3" suffix selects the "any hero" wording for a -1 target.
        if (_heroType == -1) {
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str + "3");
        } else {
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
        }
        result = result.Replace("$TargetNum", _targetNum.ToString());
        result = result.Replace("$Target", Localization.instance.Get("HERO_NAME_" + ((AutoGenerate.Type.HeroName)_heroType).ToString().ToUpper()));
        return result;
    }

    protected override void ReadData(MemoryStream stream) {
        CompleteNum = RecordHelper.ReadInt(stream);
    }

    protected override void WriteData(MemoryStream stream) {
        RecordHelper.WriteInt(stream, CompleteNum);
    }
}
