/*
 * Quest trigger events numbered 1 to 26 without gaps, from BuildBuilding 1 to
 * QuestTriggerAssistTimes 26; 0 matches none, and every member has an explicit value, so moving
 * lines keeps each number.
 */
namespace AutoGenerate.Type
{
	public enum QuestTriggerType
	{
		BuildBuilding = 1,
		UpgradeBuilding = 2,
		CollectResource = 3,
		LootResource = 4,
		GetFame = 5,
		WinPveLevel = 6,
		LevelUpHero = 7,
		UnLockHeroSkill = 8,
		ProduceSoldier = 9,
		UpgradeSoldier = 10,
		CleanObstacles = 11,
		JoinClan = 12,
		QuestTriggerAssistTroops = 13,
		AttackerWinInPvp = 14,
		AttackerWin3StarInPvp = 15,
		DefendSucessInPvp = 16,
		AttackerDropSoldierInAttack = 17,
		DefenderKillSoldierInPvp = 18,
		GainItem = 19,
		AttackerGainItemInPvp = 20,
		HeroExploreTime = 21,
		HeroDungeonTimes = 22,
		SkillUsedTimes = 23,
		UserSkillTimes = 24,
		HeroBattleTimes = 25,
		QuestTriggerAssistTimes = 26,
	}
}
