/*
 * A soldier subclass reading hit points, damage and attack rate from the sniper property table at
 * its current level on each access; it is also the base that SoldierTank builds on, and it answers
 * an attack request with a patrol command.
 */
using UnityEngine;
using AutoGenerate.Data;

class SoldierSniper : Soldier
{
    public SoldierSniper(Role role, Vector3 pos, int row, int col, int soldierType, int level = 0)
        :
        base(role,pos, row, col, soldierType, level,Unit.UnitType.Soldier)
    {
    }
    /// <summary>
    /// Sends Patrol to the soldier controller without calling the base attack, leaving target
    /// choice to the controller's patrol handling.
    /// </summary>
    public override void AttackTarget()
    {
        _controllerSoldier.Command(ControllerSoldier.CommandType.Patrol);
    }
    #region 基础属性
    protected override int HpMax { get { return CharacterDefineData.Instance.Manager.TroopSniperPropertyData.GetPropertyByKeyName(soldierLevel).Life; } }
    protected override int DamagePerAttack { get { return CharacterDefineData.Instance.Manager.TroopSniperPropertyData.GetPropertyByKeyName(soldierLevel).DamagePerAttack; } }
    protected override float AttackPerSecond { get { return CharacterDefineData.Instance.Manager.TroopSniperPropertyData.GetPropertyByKeyName(soldierLevel).AttackPerSecond; } }
    #endregion

    /// <summary>
    /// Returns the sniper row for the given level; SoldierTank declares a method with the same
    /// signature.
    /// </summary>
    public TroopSniperProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.TroopSniperPropertyData.GetPropertyByKeyName(level);
    }
}
