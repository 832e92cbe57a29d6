/*
 * A soldier built on SoldierSniper that replaces all three stat lookups with the tank property
 * table at its current level and, like its base, turns an attack request into a patrol command.
 */
using UnityEngine;
using AutoGenerate.Data;

class SoldierTank:SoldierSniper
{
    public SoldierTank(Role role, Vector3 pos, int row, int col, int soldierType, int level = 0) :
        base(role,pos,row,col,soldierType,level)
    {
    }
    public override void AttackTarget()
    {
        _controllerSoldier.Command(ControllerSoldier.CommandType.Patrol);
    }
    #region 基础属性
    protected override int HpMax { get { return CharacterDefineData.Instance.Manager.TroopTankPropertyData.GetPropertyByKeyName(soldierLevel).Life; } }
    protected override int DamagePerAttack { get { return CharacterDefineData.Instance.Manager.TroopTankPropertyData.GetPropertyByKeyName(soldierLevel).DamagePerAttack; } }
    protected override float AttackPerSecond { get { return CharacterDefineData.Instance.Manager.TroopTankPropertyData.GetPropertyByKeyName(soldierLevel).AttackPerSecond; } }
    #endregion

    /// <summary>
    /// With the same name and parameters as SoldierSniper's, this hides it, so a call through a
    /// SoldierSniper reference gets the sniper row instead.
    /// </summary>
    public TroopTankProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.TroopTankPropertyData.GetPropertyByKeyName(level);
    }
}
