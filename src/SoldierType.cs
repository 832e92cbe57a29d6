using AutoGenerate.Type;

/// <summary>
/// Troop groups by death effect: infantry (Wolf, Yuri, ParamyxaVirus), the tank (Chariot, Tank)
/// and the golem. Values are TroopName values, compared with Soldier.soldierType.
/// </summary>
enum SoldierType
{
    Wolf = TroopName.Footman,
    Yuri = TroopName.Sniper,
    ParamyxaVirus = TroopName.Greed,
    Chariot = TroopName.Tank,
    Tank = TroopName.Tank,
    Golem = TroopName.Golem,
}

/// <summary>
/// Row ids of the role property table.
/// </summary>
enum enumTiliPowerType
{
    soldier化兵 = 1,
}
