/*
 * A soldier subclass whose hit points, damage per attack and attacks per second are looked up in
 * the footman property table by the soldier's current level on every read, so a level change takes
 * effect on the next access.
 */
using UnityEngine;
using AutoGenerate.Data;

class SoldierFootman : Soldier
{
    public SoldierFootman(Role role,Vector3 pos,int row,int col,int soldierType, int level = 0) :
        base(role,pos,row,col,soldierType,level,Unit.UnitType.Soldier)
    {
       
    }
    #region 基础属性
    protected override int HpMax { get { return CharacterDefineData.Instance.Manager.TroopFootmanPropertyData.GetPropertyByKeyName(soldierLevel).Life; } }
    protected override int DamagePerAttack { get { return CharacterDefineData.Instance.Manager.TroopFootmanPropertyData.GetPropertyByKeyName(soldierLevel).DamagePerAttack; } }
    protected override float AttackPerSecond { get { return CharacterDefineData.Instance.Manager.TroopFootmanPropertyData.GetPropertyByKeyName(soldierLevel).AttackPerSecond; } }
    #endregion

    /// <summary>
    /// Returns the footman row for any level passed in, not only this soldier's own level.
    /// </summary>
    public TroopFootmanProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.TroopFootmanPropertyData.GetPropertyByKeyName(level);
    }
}
