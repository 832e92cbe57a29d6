/*
 * Equipment attributes 1 to 15; each P-suffixed member follows its base, as HeroLife 1, HeroLifeP
 * 2.
 */
namespace AutoGenerate.Type
{
	public enum EquipAttribute
	{
		HeroLife = 1,
		HeroLifeP = 2,
		HeroDps = 3,
		HeroDpsP = 4,
		TroopLife = 5,
		TroopLifeP = 6,
		TroopDps = 7,
		TroopDpsP = 8,
		HaloRange = 9,
		AddLuck = 10,
		Damage = 11,
		Number = 12,
		Duration = 13,
		CastDistance = 14,
		Amount = 15,
	}
}
