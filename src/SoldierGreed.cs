/*
 * A soldier subclass that reads hit points, damage and attack rate from the greed property table
 * at its current level on each access, and answers an attack request with a patrol command.
 */
using UnityEngine;
using AutoGenerate.Data;

class SoldierGreed : Soldier
{
    public SoldierGreed(Role role, Vector3 pos, int row, int col, int soldierType, int level = 0) :
        base(role,pos,row,col,soldierType,level,Unit.UnitType.Soldier)
    {
    }
    /// <summary>
    /// Sends Patrol to the soldier controller instead of running the base attack, so targeting is
    /// left to the controller's patrol handling.
    /// </summary>
    public override void AttackTarget()
    {
        _controllerSoldier.Command(ControllerSoldier.CommandType.Patrol);
    }
    #region 基础属性
    protected override int HpMax { get { return CharacterDefineData.Instance.Manager.TroopGreedPropertyData.GetPropertyByKeyName(soldierLevel).Life; } }
    protected override int DamagePerAttack { get { return CharacterDefineData.Instance.Manager.TroopGreedPropertyData.GetPropertyByKeyName(soldierLevel).DamagePerAttack; } }
    protected override float AttackPerSecond { get { return CharacterDefineData.Instance.Manager.TroopGreedPropertyData.GetPropertyByKeyName(soldierLevel).AttackPerSecond; } }
    #endregion
    /// <summary>
    /// Returns the greed row for whatever level is passed in.
    /// </summary>
    public TroopGreedProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.TroopGreedPropertyData.GetPropertyByKeyName(level);
    }
}
