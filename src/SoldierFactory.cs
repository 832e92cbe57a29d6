/*
 * Builds the soldier subclass that matches a troop type and gives every troop a 2 by 2 row and
 * column size. It calls Init with the same type before returning, so callers receive an
 * initialised unit.
 */
using System;
using UnityEngine;
using AutoGenerate.Type;

class SoldierFactory
{
    public SoldierFactory()
    {
    }

    /// <summary>
    /// Level 0 is passed through unchanged, and Soldier then takes the role's researched level for
    /// the type. Any type not listed throws ArgumentOutOfRangeException naming soldierType.
    /// </summary>
    public static Soldier CreateTroop(Role role, Vector3 pos, int soldierType, int level = 0)
    {
        Soldier s;
        switch ((TroopName)soldierType)
        {
            case TroopName.Footman:
                s = new SoldierFootman(role, pos, 2, 2, soldierType, level);
                break;
            case TroopName.Sniper:
                s = new SoldierSniper(role, pos, 2, 2, soldierType, level);
                break;
            case TroopName.Greed:
                s = new SoldierGreed(role, pos, 2, 2, soldierType, level);
                break;
            case TroopName.Golem:
                s = new SoldierGolem(role, pos, 2, 2, soldierType, level);
                break;
            case TroopName.Bomb:
                s = new SoldierBomb(role, pos, 2, 2, soldierType, level);
                break;
            case TroopName.Tank:
                s = new SoldierTank(role, pos, 2, 2, soldierType, level);
                break;
            case TroopName.AirCraft:
                s = new SoldierAirCraft(role, pos, 2, 2, soldierType, level);
                break;
            case TroopName.Dragon:
                s = new SoldierDragon(role, pos, 2, 2, soldierType, level);
                break;
            case TroopName.Worker:
                s = new Worker(role, pos, 2, 2, soldierType, level);
                break;
            default:
                throw new ArgumentOutOfRangeException("soldierType");
        }
        s.Init(soldierType);
        return s;
    }
}
