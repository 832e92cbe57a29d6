/*
 * Maps each QuestTriggerType to its concrete trigger class and passes the same owner, id, type,
 * target and count to its constructor. Any type without a case logs a warning and returns null, so
 * callers must handle a null trigger. Adding a new trigger type needs both a new subclass and a
 * case here.
 */
using AutoGenerate.Type;
using UnityEngine;

public class QuestTriggerFactory
{
	public QuestTriggerFactory() { }
	
	/// <summary>
	/// The returned trigger has not yet had Init (and so ParseTarget) or RegisterMsg called. The
	/// caller must do both before the trigger parses its target or reacts to messages. For example,
	/// a BuildBuilding trigger keeps a building type of 0 until Init parses its target.
	/// </summary>
	public static QuestTrigger CreateQuestTrigger(Quest owner, int id, QuestTriggerType triggerType, string target, int targetNum)
	{
		QuestTrigger trigger = null;
		switch (triggerType)
		{
			case QuestTriggerType.BuildBuilding:
				trigger = new QuestTrigger_BuildBuilding(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.UpgradeBuilding:
				trigger = new QuestTrigger_UpgradeBuilding(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.CollectResource:
				trigger = new QuestTrigger_CollectResource(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.LootResource:
				trigger = new QuestTrigger_LootResource(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.GetFame:
				trigger = new QuestTrigger_GetFame(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.LevelUpHero:
				trigger = new QuestTrigger_LevelUpHero(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.ProduceSoldier:
				trigger = new QuestTrigger_ProduceSoldier(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.UpgradeSoldier:
				trigger = new QuestTrigger_UpgradeSoldier(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.JoinClan:
				trigger = new QuestTrigger_JoinClan(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.QuestTriggerAssistTimes:
				trigger = new QuestTrigger_AssistTimes(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.QuestTriggerAssistTroops:
				trigger = new QuestTrigger_AssistTroops(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.AttackerWinInPvp:
				trigger = new QuestTrigger_AttackerWinInPvp(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.GainItem:
				trigger = new QuestTrigger_GainItem(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.AttackerGainItemInPvp:
				trigger = new QuestTrigger_AttackerGainItemInPvp(owner, id, triggerType, target, targetNum);
				break;
			case QuestTriggerType.HeroExploreTime:
			trigger = new QuestTrigger_HeroExploreTime(owner, id, triggerType, target, targetNum);
			break;
			case QuestTriggerType.HeroDungeonTimes:
			trigger = new QuestTrigger_HeroDungeonTimes(owner, id, triggerType, target, targetNum);
			break;
			case QuestTriggerType.SkillUsedTimes:
			trigger = new QuestTrigger_SkillUsedTimes(owner, id, triggerType, target, targetNum);
			break;
			case QuestTriggerType.HeroBattleTimes:
			trigger = new QuestTrigger_HeroBattleTimes(owner, id, triggerType, target, targetNum);
			break;
			default:
				Debug.LogWarning("Not fount triggerType " + triggerType);
				break;
		}
		return trigger;
	}
}
