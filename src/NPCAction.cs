using System.Collections.Generic;
using UnityEngine;
using AutoGenerate.Type;

/// <summary>
/// Scripted troops of an event. Reinforce drops soldiers that join the defender's camp, EnemyAttack
/// drops attackers that go for the buildings, Withdraw takes the dropped attackers off the field
/// and AttackFinish waits until all of them are dead. TroopsPutVelocity soldiers land per second;
/// with AtOnceNext they all land at once and the event goes straight on.
/// </summary>
public class NPCAction : ActionBase
{
    private TroopsStateType _troopsState;
    private TroopName _npcTroopName;
    private int _troopsNumber;
    private Vector3 _troopsPutPostion;
    private int _troopsPutVelocity;
    private bool _atOnceNext;

    public TroopsStateType SetTroopsState
    {
        set { _troopsState = value; }
    }

    public TroopName SetNPCTroopName
    {
        set { _npcTroopName = value; }
    }

    public int SetTroopsNumber
    {
        set { _troopsNumber = value; }
    }

    public Vector3 SetTroopsPutPostion
    {
        set { _troopsPutPostion = value; }
    }

    public int SetTroopsPutVelocity
    {
        set { _troopsPutVelocity = value; }
    }

    public bool SetAtOnceNext
    {
        set { _atOnceNext = value; }
    }

    public override void Run()
    {
        if (!IsActionActivation)
        {
            ActionActivation();
            return;
        }

        Troops troops = GetTroops();
        switch (_troopsState)
        {
            case TroopsStateType.Reinforce:
            case TroopsStateType.EnemyAttack:
                troops.UpdateDropEvent(Time.deltaTime);
                if (!troops.IsDropEvent())
                {
                    Finish();
                }
                break;
            case TroopsStateType.AttackFinish:
                if (troops.AllSoldierDead())
                {
                    Finish();
                }
                break;
            default:
                Finish();
                break;
        }
    }

    protected override void ActionActivation()
    {
        base.ActionActivation();
        IsActionActivation = true;

        Troops troops = GetTroops();
        float interval = _troopsPutVelocity > 0 ? 1f / _troopsPutVelocity : 0f;
        List<int> soldierTypes = new List<int> { (int)_npcTroopName };
        List<int> soldiersNum = new List<int> { _troopsNumber };
        switch (_troopsState)
        {
            case TroopsStateType.Reinforce:
                troops.DropAllSoldiersReinforce(soldierTypes, soldiersNum, interval, _troopsPutPostion);
                break;
            case TroopsStateType.EnemyAttack:
                troops.DropAllSoldiersAttackBuilding(soldierTypes, soldiersNum, interval, _troopsPutPostion);
                break;
            case TroopsStateType.Withdraw:
                foreach (Soldier soldier in troops.dropedSoldiers)
                {
                    soldier.Dismantle();
                }
                troops.dropedSoldiers.Clear();
                break;
        }

        if (_atOnceNext)
        {
            while (troops.IsDropEvent())
            {
                troops.UpdateDropEvent(interval);
            }
            Finish();
        }
    }

    private void Finish()
    {
        IsActionActivation = false;
        SetRunFinish = true;
    }

    /// <summary>
    /// Reinforcements belong to the defender, every other order to the attacker.
    /// </summary>
    private Troops GetTroops()
    {
        Role role = _troopsState == TroopsStateType.Reinforce ? Level.Instance.DefendRole : Level.Instance.AttackRole;
        if (role == null)
        {
            role = Level.Instance.PlayerRole;
        }
        return role.Troops;
    }
}
