/*
 * Lazily created singleton that spawns eight villagers for a role and hands out targets among the
 * role's buildings and sundries. Targets live in one list split in two: the first _freeTargetCount
 * entries are free and the rest are claimed. SelTarget claims a random free target, BackTarget
 * returns one, and RemoveActor returns and then drops an actor. Creation only appends, so Clean
 * must run before CreateVillager is called again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AutoGenerate.Data;
using AutoGenerate.Type;
using Navigation;
using UnityEngine;
using Random = UnityEngine.Random;

class VillagerManager
{
    private static volatile VillagerManager _instance;
    private static readonly object Lock;

    /// <summary>
    /// Entries at an index below this count are free to hand out; the rest are claimed.
    /// </summary>
    private int _freeTargetCount = 0;
    private readonly System.Collections.Generic.List<Villager> _villagerList = new System.Collections.Generic.List<Villager>();
    private readonly System.Collections.Generic.List<ActorBase> _villagerTargetList = new System.Collections.Generic.List<ActorBase>();
    /// <summary>
    /// Cached patrol buildings, filled on first need by SelPatrolPointInActors.
    /// </summary>
    private readonly System.Collections.Generic.List<BuildingBase> _canTargetedBuilding = new System.Collections.Generic.List<BuildingBase>();

	private VillagerManager() 
	{

	}

	static VillagerManager()
	{
        Lock = new object();
	}

	/// <summary>
	/// Double-checked locking: the lock is taken only while the instance is still null.
	/// </summary>
	public static VillagerManager Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (Lock)
				{
					if (_instance == null)
					{
						_instance = new VillagerManager();
					}
				}
			}
			return _instance;
		}
	}

    public void CreateVillager(Role role)
    {
        System.Collections.Generic.List<BuildingBase> buildings = role.BuildingList;
        foreach (BuildingBase building in buildings)
        {
            // Walls and the main building are never added as targets.
            if (building is BuildingWall || building is BuildingMain) { continue; }
            _villagerTargetList.Add(building);
        }

        System.Collections.Generic.List<SundryBase> sundrys = role.SundriesManager.SundryList;
        foreach (SundryBase sundry in sundrys)
        {
            _villagerTargetList.Add(sundry);
        }

        // All targets start free.
        _freeTargetCount = _villagerTargetList.Count;

        const int VILLAGER_COUNT = 8;
        for (int i = 0; i < VILLAGER_COUNT; ++i)
        {
            Vector3 v = SelPatrolPointInActors(role);
            Villager villager = new Villager(role, v, 1, 1, Unit.UnitType.Villager, true);
            villager.Init(0);
            _villagerList.Add(villager);
        }
    }

    public void Clean()
    {
        _canTargetedBuilding.Clear();

        _villagerTargetList.Clear();
        _villagerList.Clear();        
    }

    public void RemoveActor(ActorBase actor)
    {
        // The actor is returned first, so a claimed actor moves into the free region before
        // removal and the count stays correct.
        BackTarget(actor);
        for(int i = 0; i < _villagerTargetList.Count; ++ i)
        {
            if (_villagerTargetList[i] == actor)
            {
                _villagerTargetList.RemoveAt(i);
                if (i < _freeTargetCount)
                {
                    _freeTargetCount--;
                }
                break;;
            }
        }
        // Keeps the free count from exceeding the list size.
        if (_villagerTargetList.Count < _freeTargetCount)
        {
            _freeTargetCount = _villagerTargetList.Count;
        }
    }

    /// <summary>
    /// Picks a random free target and moves it to the end, into the claimed region. With [A,B,C,D]
    /// all free and sel 1, the list becomes [A,C,D,B] with 3 free. Returns null when nothing is
    /// free.
    /// </summary>
    public ActorBase SelTarget()
    {
        if (_freeTargetCount <= 0) { return null; }

        int sel = UnityEngine.Random.Range(0, _freeTargetCount);
        ActorBase selTarget = _villagerTargetList[sel];
        _villagerTargetList.RemoveAt(sel);
        _villagerTargetList.Add(selTarget);
        _freeTargetCount--;

        return selTarget;
    }

    /// <summary>
    /// Searches from the end, where claimed targets sit. A claimed match is swapped with the first
    /// claimed slot before the free count grows. An actor not in the list, or already free, changes
    /// nothing.
    /// </summary>
    public void BackTarget(ActorBase actor)
    {
        if (actor == null) { return; }

        int findPos = -1;
        for (int i = _villagerTargetList.Count - 1; i >= 0; --i)
        {
            if (_villagerTargetList[i] == actor)
            {
                findPos = i;
                break;
            }
        }
        if (findPos >= _freeTargetCount)
        {
            ActorBase tmp = _villagerTargetList[findPos];
            _villagerTargetList[findPos] = _villagerTargetList[_freeTargetCount];
            _villagerTargetList[_freeTargetCount] = tmp;
            _freeTargetCount++;
        }
    }

    protected Vector3 SelPatrolPointInActors(Role role)
    {
        // Only barracks, spell factories and magical factories are cached; if there are none, the
        // scan repeats on each call.
        if (_canTargetedBuilding.Count == 0)
        {
            System.Collections.Generic.List<BuildingBase> buildings = role.BuildingList;
            foreach (BuildingBase building in buildings)
            {
                if (building.BuildingType == (int)AutoGenerate.Type.TName.Barracks
                    || building.BuildingType == (int)AutoGenerate.Type.TName.SpellFactory
                    || building.BuildingType == (int)AutoGenerate.Type.TName.MagicalFactory)
                {
                    _canTargetedBuilding.Add(building);
                }
            }
        }

        System.Collections.Generic.List<SundryBase> sundrys = role.SundriesManager.SundryList;
        int totalActorCount = _canTargetedBuilding.Count + sundrys.Count;
        // One random pick across buildings, then sundries: a building gives its door position and
        // a sundry a random walkable spot. With no candidates at all, Random.Range(0, 0) gives 0
        // and the result is Vector3.zero.
        int sel = Random.Range(0, totalActorCount);


        Vector3 ret;
        if (sel < _canTargetedBuilding.Count)
        {
            ret = _canTargetedBuilding[sel].GetDoorPositon();
        }
        else
        {
            if (sundrys.Count > 0)
            {
                sel -= _canTargetedBuilding.Count;
                ret = sundrys[sel].GetCanWalkPositonRandom();
            }
            else
            {
                ret = Vector3.zero;
            }
        }
        return ret;
    }

    public void CmdBackHome()
    {
        foreach (var villager in _villagerList)
        {
            villager.villagerController.Command(ControllerState.CMD.BackHome);
        }
    }

    public void CmdPatrol()
    {
        foreach (var villager in _villagerList)
        {
            villager.villagerController.Command(ControllerState.CMD.Patrol);
        }
    }

}
