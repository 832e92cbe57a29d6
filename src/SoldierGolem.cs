/*
 * A soldier subclass whose hit points, damage and attack rate come from the golem property table
 * at the current soldier level on every read, and whose attack request is turned into a patrol
 * command.
 */
using UnityEngine;
using AutoGenerate.Data;

class SoldierGolem : Soldier
{
    public SoldierGolem(Role role, Vector3 pos, int row, int col, int soldierType, int level = 0) :
        base(role,pos,row,col,soldierType,level,Unit.UnitType.Soldier)
    {
        
    }
    /// <summary>
    /// Does not call the base attack; it only sends Patrol to the soldier controller, so the
    /// controller's patrol handling decides what this unit does next.
    /// </summary>
    public override void AttackTarget()
    {
        _controllerSoldier.Command(ControllerSoldier.CommandType.Patrol);
    }
    #region 基础属性
    protected override int HpMax { get { return CharacterDefineData.Instance.Manager.TroopGolemPropertyData.GetPropertyByKeyName(soldierLevel).Life; } }
    protected override int DamagePerAttack { get { return CharacterDefineData.Instance.Manager.TroopGolemPropertyData.GetPropertyByKeyName(soldierLevel).DamagePerAttack; } }
    protected override float AttackPerSecond { get { return CharacterDefineData.Instance.Manager.TroopGolemPropertyData.GetPropertyByKeyName(soldierLevel).AttackPerSecond; } }
    #endregion

    /// <summary>
    /// Returns the golem row for the given level, not necessarily this soldier's.
    /// </summary>
    public TroopGolemProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.TroopGolemPropertyData.GetPropertyByKeyName(level);
    }
}
