/*
 * Completes when one hero, or the highest-level hero of all when the target is not positive,
 * reaches a goal level. Check reads levels directly from the hero summon manager on every call, so
 * progress needs no messages and is not persisted. Goto opens the hero list without preselecting a
 * hero.
 */
using System;
using System.IO;

public class QuestTrigger_LevelUpHero : QuestTrigger {
    protected int _heroType;

    public QuestTrigger_LevelUpHero(Quest owner, int id, AutoGenerate.Type.QuestTriggerType triggerType, string target, int targetNum) : base(owner, id, triggerType, target, targetNum) {
    }

    public override void Check() {
        if (isTriggered) {
            return;
        }
        // A positive id means one named hero; if that hero has no info yet, CompleteNum keeps its
        // previous value.
        if (_heroType > 0) {
            if (Level.Instance.PlayerRole.GetHeroSummonManager() != null
                && Level.Instance.PlayerRole.GetHeroSummonManager().GetHeroInfoByType((AutoGenerate.Type.HeroName)_heroType) != null) {
                CompleteNum = Level.Instance.PlayerRole.GetHeroSummonManager().GetHeroInfoByType((AutoGenerate.Type.HeroName)_heroType).Level;
            }
        } else {
            int maxLevel = 0;
            // Hero ids 1 through the number of HeroName members are probed, and heroes without
            // info are skipped. For example, heroes at levels 3 and 7 give a maxLevel of 7, which
            // meets a goal of 5 and is stored as 5.
            for (int i = 1; i <= Enum.GetValues(typeof(AutoGenerate.Type.HeroName)).Length; i++) {
                if (Level.Instance.PlayerRole.GetHeroSummonManager() != null) {
                    var heroInfo = Level.Instance.PlayerRole.GetHeroSummonManager().GetHeroInfoByType((AutoGenerate.Type.HeroName)i);
                    if (heroInfo != null && heroInfo.Level > maxLevel) {
                        maxLevel = heroInfo.Level;
                    }
                }
            }
            CompleteNum = maxLevel;
        }
        if (CompleteNum >= _targetNum) {
            CompleteNum = _targetNum;
            isTriggered = true;
            if(_heroType > 0) {
                QuestManager.DebugLog(((AutoGenerate.Type.HeroName)_heroType)+ "reach lv" + _targetNum);
            } else {
                QuestManager.DebugLog("some hero reach lv"  + _targetNum);
            }
        }
    }


    public override void Goto() {
        if (isTriggered) {
            return;
        }
        QuestGotoHelp.GotoHeroListView(-1);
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

    /// <summary>
    /// Empty because levels are reread from the summon manager on each Check.
    /// </summary>
    protected override void ReadData(MemoryStream stream) {
    }

    protected override void WriteData(MemoryStream stream) {
    }
}
