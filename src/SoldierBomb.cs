/*
 * Ground troop whose HP, damage per attack and attack rate are read from the bomb troop table for
 * its current level. It is created with UnitType.Soldier rather than the default Common, so
 * Soldier.Init does not turn on its shadow.
 */
using AutoGenerate.Type;
using UnityEngine;

class SoldierBomb : Soldier
{
    public SoldierBomb(
        Role role, Vector3 pos, int row, int col, int soldierType, int level = 0)
        : base(role, pos, row, col, soldierType, level, Unit.UnitType.Soldier)
    {
        
    }

    public override void AttackTarget()
    {
        _controllerSoldier.Command(ControllerState.CMD.Attack);
    }

    protected override int HpMax
    {
        get { return CharacterDefineData.Instance.Manager.TroopBombPropertyData.GetPropertyByKeyName(soldierLevel).Life; }
    }

    protected override int DamagePerAttack
    {
        get { return CharacterDefineData.Instance.Manager.TroopBombPropertyData.GetPropertyByKeyName(soldierLevel).DamagePerAttack; }
    }

    protected override float AttackPerSecond
    {        
        get { return CharacterDefineData.Instance.Manager.TroopBombPropertyData.GetPropertyByKeyName(soldierLevel).AttackPerSecond; }
    }

    /// <summary>
    /// Looks up bomb stats for any level, not only this unit's.
    /// </summary>
    public AutoGenerate.Data.TroopBombProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.TroopBombPropertyData.GetPropertyByKeyName(level);
    }
}
