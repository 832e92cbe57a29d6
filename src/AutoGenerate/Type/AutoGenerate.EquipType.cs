/*
 * Equipment kinds numbered 1 to 13; lower-case basic is the last, 13.
 */
namespace AutoGenerate.Type
{
	public enum EquipType
	{
		AddLifeType = 1,
		AddDpsType = 2,
		AddLifeDpsBothType = 3,
		AddLifeBuffType = 4,
		AddDpsBuffType = 5,
		AddLuckType = 6,
		ClassType = 7,
		SwordmanOnlyType = 8,
		PriestOnlyType = 9,
		MageOnlyType = 10,
		NinjaOnlyType = 11,
		AddLifeDpsBuffBoth = 12,
		basic = 13,
	}
}
