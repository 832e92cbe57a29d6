/*
 * Tracks the army camps and places, removes and counts soldiers across them. Every placement
 * method walks _campList as a ring starting at the cursor _enterCamp, takes the first camp with
 * capacity left, then moves the cursor one past that camp, so successive soldiers are spread over
 * the camps in turn. Housing checks compare the summed maximum capacity of all camps against their
 * summed used capacity. Donations are buffered in a list until they are sent through
 * MailBoxManager or reverted. GetTroops and SoldierType merge per-camp counts into parallel type
 * and number lists.
 */
using System.Collections.Generic;
using AutoGenerate.Type;
using Message;
using UnityEngine;
using AutoGenerate.Data;

internal class CampManager
{
	public CampManager()
	{
		_enterCamp = 0;
	}

	public void Clean()
	{
		_campList.Clear();
		_enterCamp = 0;
		_troopTypes.Clear();
		_troopNums.Clear();
	}

	/// <summary>
	/// Places each type in turn and returns false as soon as one soldier finds no camp with room;
	/// soldiers already placed by this call stay in their camps.
	/// </summary>
	public bool AddSoldier(List<int> soldierList, Vector3 pos)
	{
		foreach (var soldierType in soldierList)
		{
			var beginIndex = _enterCamp;
			var find = false;
			// Ring search: with 3 camps and the cursor at 1, it checks camps 1, 2 and 0, and stops
			// when the cursor comes back to 1.
			do
			{
				int leftCapacity = _campList[_enterCamp].GetLeftCapacity();
				if (leftCapacity > 0)
				{
					find = true;
					break;
				}
				_enterCamp++;
				if (_enterCamp == _campList.Count)
					_enterCamp = 0;
			} while (beginIndex != _enterCamp);

			if (find)
			{
				_campList[_enterCamp].AddSoldierListUnsafe(soldierType, pos);
				// Step past the camp just used so that the next soldier starts its search at the
				// following camp.
				_enterCamp++;
				if (_enterCamp == _campList.Count)
					_enterCamp = 0;
			}
			else
				return false;
		}
		return true;
	}

	public bool AddSoldier(int soldierType, BuildingBarracks barrack)
	{
		return AddSoldier(soldierType, barrack.RootPostion);
	}

	/// <summary>
	/// Same ring search for a single soldier. Returns true if it was placed. Returns false when
	/// every camp reports no capacity left, and the cursor then ends where it began.
	/// </summary>
	public bool AddSoldier(int soldierType, Vector3 pos)
	{
        int beginIndex = _enterCamp;
		do
		{
            int leftCapacity = _campList[_enterCamp].GetLeftCapacity();
			if (leftCapacity > 0)
			{
                _campList[_enterCamp].AddSoldierUnsafe(soldierType, pos);
                _enterCamp++;

				if (_enterCamp == _campList.Count)
					_enterCamp = 0;

				return true;
			}
			_enterCamp++;
			if (_enterCamp == _campList.Count)
				_enterCamp = 0;

		} while (beginIndex != _enterCamp);

		return false;
	}

    /// <summary>
    /// Like the positioned overload, but calls the camp's AddSoldierUnsafe without a position.
    /// </summary>
    public bool AddSoldier(int soldierType)
    {
        int beginIndex = _enterCamp;
        do
        {
            int leftCapacity = _campList[_enterCamp].GetLeftCapacity();
            if (leftCapacity > 0)
            {
                _campList[_enterCamp].AddSoldierUnsafe(soldierType);
                _enterCamp++;

                if (_enterCamp == _campList.Count)
                    _enterCamp = 0;

                return true;
            }
            _enterCamp++;
            if (_enterCamp == _campList.Count)
                _enterCamp = 0;

        } while (beginIndex != _enterCamp);

        return false;
    }

	/// <summary>
	/// Null input is ignored. Otherwise the records are first loaded into the current map data.
	/// Each stored record then refreshes the first camp whose id equals its uid; a record with no
	/// matching camp is skipped.
	/// </summary>
	public void SyncTroopFromServer(RecordTroopProducedMacro[] TroopTypeList)
	{
		if (TroopTypeList == null)
		{
			return;
		}
		RecordManager.Instance().CurrentMapData.ReadTroopDataFromNetMessage(TroopTypeList);
		foreach (var rec in RecordManager.Instance().CurrentMapData.troopProducedRecords)
		{
			foreach (var camp in _campList)
			{
				if (camp.id == rec.uid)
				{
					camp.RefreshSolider(rec);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns nothing, so a soldier that finds no camp with room is not placed and the caller is
	/// not told.
	/// </summary>
	public void AddSoldierUnsafe(Soldier soldier)
	{
		int beginIndex = _enterCamp;
		do
		{
			int leftCapacity = _campList[_enterCamp].GetLeftCapacity();
			if (leftCapacity > 0)
			{
				_campList[_enterCamp].AddSoldierUnsafe(soldier);
				_enterCamp++;

				if (_enterCamp == _campList.Count)
					_enterCamp = 0;

				return;
			}
			_enterCamp++;
			if (_enterCamp == _campList.Count)
				_enterCamp = 0;

		} while (beginIndex != _enterCamp);
	}

	/// <summary>
	/// Places each type by the ring search. A type that fits nowhere is passed over, the loop goes
	/// on with the next type, and the result is true in every case.
	/// </summary>
	public bool AddSoldierList(List<int> soldierList)
	{
		foreach (var soldierType in soldierList)
		{
			var soldierHouseCost = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
				(TroopName) soldierType).HousingSpace;

			var beginIndex = _enterCamp;
			do
			{
				var leftCapacity = _campList[_enterCamp].GetLeftCapacity();
				if (leftCapacity > 0)
				{
					_campList[_enterCamp].AddSoldierUnsafe(soldierType);
					_enterCamp++;

					if (_enterCamp == _campList.Count)
						_enterCamp = 0;

					break;
				}
				_enterCamp++;
				if (_enterCamp == _campList.Count)
					_enterCamp = 0;

			} while (beginIndex != _enterCamp);
			
		}
		return true;
	}

	/// <summary>
	/// Removes one soldier of this type from the first camp that holds any, searching from the
	/// cursor. Does nothing when there are no camps or no camp holds the type.
	/// </summary>
	public void RemoveSoldier(int soldierType)
	{
		if (_campList.Count == 0)
			return;

		var soldierHouseCost = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
				(TroopName) soldierType).HousingSpace;

		int beginIndex = _enterCamp;
		do
		{
			int soldierNum = _campList[_enterCamp].GetSoldierNum(soldierType);
			if (soldierNum > 0)
			{
				_campList[_enterCamp].RemoveSoldierUnsafe(soldierType);
				_enterCamp++;

				if (_enterCamp == _campList.Count)
					_enterCamp = 0;

				break;
			}
			_enterCamp++;
			if (_enterCamp == _campList.Count)
				_enterCamp = 0;

		} while (beginIndex != _enterCamp);
	}

	/// <summary>
	/// Only buffers the type; nothing is sent until CommitDonateCatch.
	/// </summary>
	public bool DonateSoldier(int soldierType)
	{
		_donateCatch.Add(soldierType);
		return true;
	}

	public bool HasNotCommitDonate()
	{
		return _donateCatch.Count > 0;
	}

	/// <summary>
	/// Sends all buffered types in one Donate call with the callback, then empties the buffer. With
	/// an empty buffer no call is made.
	/// </summary>
	public void CommitDonateCatch(long uid, MsgTools.DelOnMsgResponse sucessDel)
	{
		if (_donateCatch.Count > 0)
		{
			MailBoxManager.Instance.Donate(uid, _donateCatch.ToArray(), sucessDel);
		}
		_donateCatch.Clear();
	}

	public void RevertDonateCatch()
	{
		if (_donateCatch.Count > 0)
		{
			_donateCatch.Clear();
		}
	}

    /// <summary>
    /// Fills the caller's parallel lists so that soldierNumList[i] is the total of
    /// soldierTypeList[i] over all camps, in first-seen order. For example, camp A {3:2} and camp B
    /// {3:1, 5:4} give types [3,5] and nums [3,4].
    /// </summary>
    public void SoldierType(List<int> soldierTypeList, List<int> soldierNumList)
    {
        soldierTypeList.Clear();
        soldierNumList.Clear();

        foreach (var camp in _campList)
        {
            for (int i = 0; i < camp.SoldierType.Count; ++i)
            {
                var soldierType = camp.SoldierType[i];
                var soldierNum = camp.SoldierNum[i];
                var f = soldierTypeList.FindIndex(tmp => tmp == soldierType);
                if (f >= 0)
                {
                    soldierNumList[f] += soldierNum;
                }
                else
                {
                    soldierTypeList.Add(soldierType);
                    soldierNumList.Add(soldierNum);
                }
            }

        }
    }

    public bool CheckSoldier(int soldierType)
	{
		var soldierHouseCost = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
				(TroopName) soldierType).HousingSpace;

		return GetMaxHouseSpace() - GetUsedHouseSpace() >= soldierHouseCost;
	}

	/// <summary>
	/// True when the housing space of every type in soldierList, plus one more soldierType, fits
	/// into the space left.
	/// </summary>
	public bool CheckSoldier(List<int> soldierList, int soldierType)
	{
		int cost = 0;
		foreach (var type in soldierList)
		{
			var soldierHouseCost = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
				(TroopName) type).HousingSpace;
			cost += soldierHouseCost;
		}
		var myHouseCost = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName(
				(TroopName) soldierType).HousingSpace;
		cost += myHouseCost;

		return GetMaxHouseSpace() - GetUsedHouseSpace() >= cost;
	}

	/// <summary>
	/// Used space is the sum of each camp's capacity field.
	/// </summary>
	public int GetUsedHouseSpace()
	{
		int usedHouseSpace = 0;
		foreach (var camp in _campList)
		{
			usedHouseSpace += camp.capacity;
		}
		return usedHouseSpace;
	}

	/// <summary>
	/// level is passed on to each camp's GetMaxCapacity; -1 is the default.
	/// </summary>
	public int GetMaxHouseSpace(int level = -1)
	{
		int maxHouseSpace = 0;
		foreach (var camp in _campList)
		{
            maxHouseSpace += camp.GetMaxCapacity(level);
		}
		return maxHouseSpace;
	}

	public int GetLeftHouseSpace()
	{
        return GetMaxHouseSpace() - GetUsedHouseSpace();
	}

	public void AddCamp(BuildingCamp camp)
	{
		_campList.Add(camp);
	}

	public void Remove(BuildingCamp camp)
	{
		_campList.Remove(camp);
	}


	/// <summary>
	/// Starts from every type GetSoldierInfos lists except Worker, each at zero, then adds the camp
	/// counts; types not in that list are not counted. The out lists are the manager's own fields,
	/// so the next call clears and refills the lists an earlier caller holds.
	/// </summary>
	public void GetTroops(out List<int> troopTypes, out List<int> troopNums)
	{
		_troopTypes.Clear();
		_troopNums.Clear();

		// generate default list
		var lst = new List<AllTroopSettingsProperty>();
		Level.Instance.PlayerRole.GetSoldierInfos(lst);
		foreach (var property in lst)
		{
			if(property.TroopName == TroopName.Worker)
				continue;
			_troopTypes.Add((int)property.TroopName);
			_troopNums.Add(0);
		}

		// fill lists
		foreach (var camp in _campList)
		{
			for (int i = 0; i < camp.SoldierType.Count; ++i)
			{
				var soldierType = camp.SoldierType[i];
				var soldierNum = camp.SoldierNum[i];
				var f = _troopTypes.FindIndex(tmp => tmp == soldierType);
				if (f >= 0)
				{
					_troopNums[f] += soldierNum;
				}
			}

		}

		troopTypes = _troopTypes;
		troopNums = _troopNums;
	}
    #region private var
	/// <summary>
	/// Ring cursor: the index in _campList where the next search starts, wrapped to 0 when it
	/// reaches Count.
	/// </summary>
	private int _enterCamp;
	private readonly List<BuildingCamp> _campList = new List<BuildingCamp>();
	/// <summary>
	/// Soldier types waiting to be donated.
	/// </summary>
	private readonly List<int> _donateCatch = new List<int>();
	// 部队统计
	private readonly List<int> _troopTypes = new List<int>();
	private readonly List<int> _troopNums = new List<int>();
    #endregion
}
