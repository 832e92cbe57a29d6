/*
 * Flying variant of SoldierSniper whose HP, damage per attack and attack rate come from the
 * aircraft troop table, keyed by soldier level. GetPropertyData reads the same table for any given
 * level.
 */
using AutoGenerate.Type;
using UnityEngine;

class SoldierAirCraft : SoldierSniper
{
    public SoldierAirCraft(
        Role role, Vector3 pos, int row, int col, int soldierType, int level = 0)
        : base(role, pos, row, col, soldierType, level)
    {
       
    }

    public override void AttackTarget()
    {
        _controllerSoldier.Command(ControllerState.CMD.Attack);
    }

    /// <summary>
    /// Reports the unit as airborne, overriding the inherited answer.
    /// </summary>
    public override bool CanFly()
    {
        return true;
    }

    protected override int HpMax
    {
        get { return CharacterDefineData.Instance.Manager.TroopAircraftPropertyData.GetPropertyByKeyName(soldierLevel).Life; }
    }

    protected override int DamagePerAttack
    {
        get { return CharacterDefineData.Instance.Manager.TroopAircraftPropertyData.GetPropertyByKeyName(soldierLevel).DamagePerAttack; }
    }

    protected override float AttackPerSecond
    {
        get { return CharacterDefineData.Instance.Manager.TroopAircraftPropertyData.GetPropertyByKeyName(soldierLevel).AttackPerSecond; }
    }

    public AutoGenerate.Data.TroopAircraftProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.TroopAircraftPropertyData.GetPropertyByKeyName(level);
    }
}
