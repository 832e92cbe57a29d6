/*
 * Completion conditions numbered 1 to 17 without gaps; NoCondition is 1, so 0 matches no member.
 */
namespace AutoGenerate.Type
{
	public enum CompleteConditionsType
	{
		NoCondition = 1,
		ThrowTroops = 2,
		MakeTroops = 3,
		SwitchStage = 4,
		TipScene = 5,
		ControlBuildingCreatPos = 6,
		ControlClickPos = 7,
		PopPlayerNameFrame = 8,
		DelayTime = 9,
		DelayTimeControlScreen = 10,
		PlayerAllDestroy = 11,
		AttackResultMenu = 12,
		GetEquipmentMenu = 13,
		BackoutBuilding = 14,
		ControlClickPosDropHero = 15,
		DelayTimeLockAll = 16,
		HeroLevelUpMenu = 17,
	}
}
