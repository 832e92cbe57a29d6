/*
 * Holds the undeployed stock of one soldier type (type, level, remaining count) and turns it into
 * soldiers one at a time, remembering each one it creates so the living ones can be collected
 * later.
 */
using System.Collections.Generic;

class TroopSoldiers
{
    public int soldierType;
    private byte[] _soldierNumbytes;
    //个体等级
    public int lv;
    private readonly List<Soldier> _unitList = new List<Soldier>();
    public Role role;

    public TroopSoldiers()
    {
    }

    public int soldierNum
    {
        get { return _soldierNumbytes == null ? 0 : BufferBite.DebiteInt(_soldierNumbytes); }
        set { _soldierNumbytes = BufferBite.Bite(value); }
    }
    /// <summary>
    /// Takes one soldier from the stock: the count drops before creation, so a count of 1 yields
    /// one soldier and then null.
    /// </summary>
    public Soldier CreateSoldier(UnityEngine.Vector3 pos)
    {
        if (soldierNum <= 0)
        {
            return null;
        }
        soldierNum--;
        Soldier s = SoldierFactory.CreateTroop(role, pos, soldierType, lv);
        s.SetVisiable(true);
        _unitList.Add(s);
        return s;
    }

    public void GetSoldiers(List<Soldier> soldierList)
    {
        foreach (Soldier soldier in _unitList)
        {
            if (soldier.IsDead())
            {
                continue;
            }
            soldierList.Add(soldier);
        }
    }
}
