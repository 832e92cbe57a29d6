/*
 * Flying variant of SoldierSniper whose HP, damage per attack and attack rate come from the dragon
 * troop table, keyed by soldier level. GetPropertyData reads the same table for any given level.
 */
using AutoGenerate.Type;
using UnityEngine;

class SoldierDragon : SoldierSniper
{
    public SoldierDragon(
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
        get { return CharacterDefineData.Instance.Manager.TroopDragonPropertyData.GetPropertyByKeyName(soldierLevel).Life; }
    }

    protected override int DamagePerAttack
    {
        get { return CharacterDefineData.Instance.Manager.TroopDragonPropertyData.GetPropertyByKeyName(soldierLevel).DamagePerAttack; }
    }

    protected override float AttackPerSecond
    {
        get { return CharacterDefineData.Instance.Manager.TroopDragonPropertyData.GetPropertyByKeyName(soldierLevel).AttackPerSecond; }
    }

    public AutoGenerate.Data.TroopDragonProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.TroopDragonPropertyData.GetPropertyByKeyName(level);
    }
}
