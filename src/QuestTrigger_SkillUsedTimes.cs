/*
 * Counts uses of one hero skill, or of any skill when the parsed target is -1. OnUIMsg adds 1 per
 * matching SkillUsed quest message, and Check caps the count at the goal and latches isTriggered.
 * Goto works out which hero carries the skill and sends the player either to select that hero or
 * to the attack view. The count is persisted as one int.
 */
using System;
using System.IO;

public class QuestTrigger_SkillUsedTimes : QuestTrigger {
    protected int _skillType;

    public QuestTrigger_SkillUsedTimes(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
        if (isTriggered) {
            return;
        }
        if (CompleteNum >= _targetNum) {
            CompleteNum = _targetNum;
            isTriggered = true;
            QuestManager.DebugLog("skill " + (AutoGenerate.Type.HeroSkill)_skillType + "num" + _targetNum);
        }
    }

    protected override void OnUIMsg(MsgBase note) {
        if (this == null || isTriggered) {
            return;
        }
        MsgQuest msg = note as MsgQuest;
        if (msg != null) {
            switch (msg.msgType) {
            case MsgQuestDefine.SkillUsed:
                // msgBody holds the used skill's id; nothing clamps here, so the next Check caps
                // any overshoot.
                if (_skillType == -1 || _skillType == Convert.ToInt32(msg.msgBody)) {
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
        // A -1 target skips the lookup and goes to the attack view.
        if (_skillType > 0) {
            int heroType = -1;
            // Skills map to hero ids: EnergyWave and Command map to 1, Guardian and Teleport to 2,
            // and Frost, Blizzard, Warp and Refraction to 3. Any other skill leaves heroType at -1
            // and falls through to the attack view.
            switch ((AutoGenerate.Type.HeroSkill)_skillType) {
            case AutoGenerate.Type.HeroSkill.EnergyWave:
            case AutoGenerate.Type.HeroSkill.Command:
                heroType = 1;
                break;
            case AutoGenerate.Type.HeroSkill.Guardian:
            case AutoGenerate.Type.HeroSkill.Teleport:
                heroType = 2;
                break;
            case AutoGenerate.Type.HeroSkill.Frost:
            case AutoGenerate.Type.HeroSkill.Blizzard:
                heroType = 3;
                break;
            case AutoGenerate.Type.HeroSkill.Warp:
            case AutoGenerate.Type.HeroSkill.Refraction:
                heroType = 3;
                break;
            }
            if (heroType > 0) {
                // The hero list is opened only when the skill's hero is not the active one;
                // otherwise the player can go straight to battle.
                if (Level.Instance.PlayerRole.currentActiveHeroName != heroType) {
                    QuestGotoHelp.GotoHeroListView(heroType);
                } else {
                    QuestGotoHelp.GotoAttackView();
                }
            } else {
                QuestGotoHelp.GotoAttackView();
            }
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
        _skillType = (int)Enum.Parse(typeof(AutoGenerate.Type.HeroSkill), _target);
    }

    public override string AnalyzeQuestString(string str) {
        string result;
        if (_skillType == -1) {
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str + "3");
        } else {
            result = LeLocalization.Dynamic.Get(_triggerType.ToString().ToUpper() + str);
        }
        result = result.Replace("$TargetNum", _targetNum.ToString());
        // Skill names are looked up under the "HERO_SKILLS_" key prefix plus the upper-case skill
        // name.
        result = result.Replace("$Target", Localization.instance.Get("HERO_SKILLS_" + ((AutoGenerate.Type.HeroSkill)_skillType).ToString().ToUpper()));
        return result;
    }

    protected override void ReadData(MemoryStream stream) {
        CompleteNum = RecordHelper.ReadInt(stream);
    }

    protected override void WriteData(MemoryStream stream) {
        RecordHelper.WriteInt(stream, CompleteNum);
    }
}
