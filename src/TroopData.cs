/*
 * Keeps one `Role`'s research state: one `TroopData` per troop type, holding its level plus the
 * costs, research time, lab requirement, Hp and Dps for that level. The constructor creates an
 * entry at level 1 for each row of the all-troop settings table except Worker. `FillTroopData`
 * copies a level's row from the per-troop property table into a `TroopData`. Levels change through
 * `UpgradeTroop`: the one-argument form adds one level, plays a sound and may log an event, while
 * the two-argument form sets a level silently. `WriteFuncRecord` and `ReadFuncRecord` copy the
 * research center's upgrade progress and each troop's type and level to and from a
 * `RecordTroopTechnology`, which `ReadFuncRecord` restores through that silent setter.
 */
using AutoGenerate.Data;
using Record;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain holder. The stat fields match `Level` only as long as `FillTroopData` is called after each
/// level change.
/// </summary>
internal class TroopData
{
    /// <summary>
    /// Holds the integer value of an `AutoGenerate.Type.TroopName`.
    /// </summary>
    public int TroopType;
    public int Level;
    public int ResearchCost;
    public int ResearchTime;
    public int TrainingCost;
    public int LabLevelRequried;
    public int Hp;
    public int Dps;
}

internal class ResearchCenterManager
{
    /// <summary>
    /// Entries follow the row order of the all-troop settings table.
    /// </summary>
    private readonly List<TroopData> _troopDatas = new List<TroopData>();
    private readonly Role _role;


    public ResearchCenterManager(Role role)
    {
        _role = role;
        // The list is an instance field that starts empty, so this branch runs on every
        // construction.
        if (_troopDatas.Count == 0)
        {
            List<AllTroopSettingsProperty> prototypeTroops = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.AllTroopSettingsPropertyList;

            foreach (AllTroopSettingsProperty tranningProtoType in prototypeTroops)
            {
                // Worker gets no entry, so `GetTroopData(int)` returns null for it and
                // `UpgradeTroop` ignores it.
                if (tranningProtoType.TroopName == AutoGenerate.Type.TroopName.Worker)
                    continue;
                TroopData tmp = new TroopData();
                tmp.TroopType = (int)tranningProtoType.TroopName;
                tmp.Level = 1;
                // `FillTroopData` throws for any troop name outside its eight cases, so a new
                // troop type in the settings table needs a case there or construction fails.
                FillTroopData(tranningProtoType.TroopName, 1, tmp);
                _troopDatas.Add(tmp);
            }
        }
    }

   

    /// <summary>
    /// A null record is left untouched. `troopInfoList` is cleared before being rebuilt, so
    /// repeated writes do not pile up entries.
    /// </summary>
    public void WriteFuncRecord(RecordTroopTechnology record)
    {
        RecordTroopTechnology funcRecord = record;
        if (funcRecord != null)
        {
            // Without a research center, the record's progress fields keep whatever they already
            // held.
            if (_role.ResearchCenter != null)
            {
                funcRecord.UpgradingTroopType = _role.ResearchCenter.upgradingTroopType;
                funcRecord.LeftTime = _role.ResearchCenter.leftTime;
                funcRecord.LastCheckedTime = _role.ResearchCenter.lastCheckedTime;
            }
            funcRecord.troopInfoList.Clear();
            // Reads the list through the role's manager, not through `_troopDatas` directly.
            List<TroopData> troops = _role.ResearchCenterManager.GetTroopDatas();
            foreach (TroopData baseRoomData in troops)
            {
                RecordTroopInfo roomInfo = new RecordTroopInfo();
                // Type and level are narrowed to byte, so values above 255 wrap; for example,
                // level 256 is stored as 0.
                roomInfo.TroopType = (byte)baseRoomData.TroopType;
                roomInfo.TroopLevel = (byte)baseRoomData.Level;
                funcRecord.troopInfoList.Add(roomInfo);
            }
        }
    }

    /// <summary>
    /// First restores progress, then applies each saved level through the two-argument
    /// `UpgradeTroop`, which plays no sound and logs no event. Saved types with no entry are
    /// skipped, and troops missing from the record keep their current level. The timer check below
    /// runs even when the record is null.
    /// </summary>
    public void ReadFuncRecord(RecordTroopTechnology record)
    {
        RecordTroopTechnology funcRecord = record;
        if (funcRecord != null)
        {
            if (_role.ResearchCenter != null)
            {
                _role.ResearchCenter.upgradingTroopType = funcRecord.UpgradingTroopType;
                _role.ResearchCenter.leftTime = funcRecord.LeftTime;
                _role.ResearchCenter.lastCheckedTime = funcRecord.LastCheckedTime;
            }
            foreach (RecordTroopInfo roomInfo in funcRecord.troopInfoList)
            {
                _role.ResearchCenterManager.UpgradeTroop((int)roomInfo.TroopType, (int)roomInfo.TroopLevel);
            }
        }

        //检查自动升级
        if (_role.ResearchCenter != null && _role.ResearchCenter.upgradingTroopType > 0)
        {
            // `TimeCheck` is handed the current second only when it is later than the stored
            // `lastCheckedTime`, and only while an upgrade is in progress (`upgradingTroopType` >
            // 0).
            long currSecond = TimerManager.GetSecondFromTodayDateTime();
            if (currSecond > _role.ResearchCenter.lastCheckedTime)
            {
                _role.ResearchCenter.TimeCheck(currSecond);
            }
        }
    }

    /// <summary>
    /// Raises the matching entry by exactly one level, then refills its stats for the new level
    /// from the property table.
    /// </summary>
    public void UpgradeTroop(int troopType)
    {
        for (int i = 0; i < _troopDatas.Count; i++)
        {
            if (_troopDatas[i].TroopType == troopType)
            {
                _troopDatas[i].Level++;
                AudioManager.Instance.PlayClip("sfx_troop_upgrade_complete", AudioManager.AudioType.sfx);
                FillTroopData((AutoGenerate.Type.TroopName)troopType, _troopDatas[i].Level, _troopDatas[i]);
                // The analytics event is sent only in `SinglePvE` and only for the player's own
                // role.
                if (Level.Instance.gameScene.GameMode == GameMode.SinglePvE && _role == Level.Instance.PlayerRole)
                {
                    // Stays empty only for unlisted troop types, but `FillTroopData` above has
                    // already thrown for those, so the default branch is not reached.
                    string eventName = string.Empty;
                    switch ((AutoGenerate.Type.TroopName)troopType)
                    {
                        case AutoGenerate.Type.TroopName.Footman:
                            eventName = UserLogEventDefine.FOOTMAN_UPGRADE;
                            break;
                        case AutoGenerate.Type.TroopName.Sniper:
                            eventName = UserLogEventDefine.SNIPER_UPGRADE;
                            break;
                        case AutoGenerate.Type.TroopName.Greed:
                            eventName = UserLogEventDefine.GREED_UPGRADE;
                            break;
                        case AutoGenerate.Type.TroopName.Golem:
                            eventName = UserLogEventDefine.GOLEM_UPGRADE;
                            break;
                        case AutoGenerate.Type.TroopName.Bomb:
                            eventName = UserLogEventDefine.BOMB_UPGRADE;
                            break;
                        case AutoGenerate.Type.TroopName.Tank:
                            eventName = UserLogEventDefine.TANK_UPGRADE;
                            break;
                        case AutoGenerate.Type.TroopName.AirCraft:
                            eventName = UserLogEventDefine.AIRCRAFT_UPGRADE;
                            break;
                        case AutoGenerate.Type.TroopName.Dragon:
                            eventName = UserLogEventDefine.DRAGON_UPGRADE;
                            break;
                        default:
                            break;
                    }
                    NativeBridges.LogEventWithParam(eventName, "Lv", _troopDatas[i].Level.ToString());
                }
                // Stops at the first entry with this type.
                break;
            }
        }
    }


    /// <summary>
    /// Sets the level outright and refills stats. It has no sound and no logging, which suits
    /// restoring saved state.
    /// </summary>
    public void UpgradeTroop(int troopType, int level)
    {
        for (int i = 0; i < _troopDatas.Count; i++)
        {
            if (_troopDatas[i].TroopType == troopType)
            {
                _troopDatas[i].Level=level;
                FillTroopData((AutoGenerate.Type.TroopName)troopType, _troopDatas[i].Level, _troopDatas[i]);
                break;
            }
        }
    }

    public int GetMaxLevel(int troop)
    {
        return GetMaxLevel((AutoGenerate.Type.TroopName) troop);
    }

    /// <summary>
    /// Uses the row count of the troop's level table as the max level; for example, a table with 10
    /// rows gives 10.
    /// </summary>
    public int GetMaxLevel(AutoGenerate.Type.TroopName troop)
    {
        switch (troop)
        {
            case AutoGenerate.Type.TroopName.Footman:
                return CharacterDefineData.Instance.Manager.TroopFootmanPropertyData.TroopFootmanPropertyList.Count;
            case AutoGenerate.Type.TroopName.Sniper:
                return CharacterDefineData.Instance.Manager.TroopSniperPropertyData.TroopSniperPropertyList.Count;
            case AutoGenerate.Type.TroopName.Greed:
                return CharacterDefineData.Instance.Manager.TroopGreedPropertyData.TroopGreedPropertyList.Count;
            case AutoGenerate.Type.TroopName.Golem:
                return CharacterDefineData.Instance.Manager.TroopGolemPropertyData.TroopGolemPropertyList.Count;

            case AutoGenerate.Type.TroopName.Bomb:
                return CharacterDefineData.Instance.Manager.TroopBombPropertyData.TroopBombPropertyList.Count;
            case AutoGenerate.Type.TroopName.Tank:
                return CharacterDefineData.Instance.Manager.TroopTankPropertyData.TroopTankPropertyList.Count;
            case AutoGenerate.Type.TroopName.AirCraft:
                return CharacterDefineData.Instance.Manager.TroopAircraftPropertyData.TroopAircraftPropertyList.Count;
            case AutoGenerate.Type.TroopName.Dragon:
                return CharacterDefineData.Instance.Manager.TroopDragonPropertyData.TroopDragonPropertyList.Count;
            default:
                // Worker and any other unlisted troop throw here.
                throw new System.ArgumentOutOfRangeException("troop");
        }
    }

    /// <summary>
    /// Builds a new object that is not stored in the list, for looking up stats at any level. Its
    /// `TroopType` stays 0.
    /// </summary>
    public TroopData GetTroopData(int troop,int level)
    {
        TroopData tmp = new TroopData();
        FillTroopData((AutoGenerate.Type.TroopName)troop, level, tmp);
        return tmp;
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes a caller makes alter this manager's state.
    /// </summary>
    public List<TroopData> GetTroopDatas()
    {
        return _troopDatas;
    }

    /// <summary>
    /// Sets `Level` first, then copies six stat fields from the row keyed by that level.
    /// `TroopType` is not touched, so callers set it themselves.
    /// </summary>
    public void FillTroopData(AutoGenerate.Type.TroopName troop, int level, TroopData data)
    {
        data.Level = level;
        switch (troop)
        {
            case AutoGenerate.Type.TroopName.Footman:
                TroopFootmanProperty footmanProperty = CharacterDefineData.Instance.Manager.TroopFootmanPropertyData.GetPropertyByKeyName(level);
                data.ResearchTime = footmanProperty.ResearchTime;
                data.ResearchCost = footmanProperty.ResearchCost;
                data.TrainingCost = footmanProperty.TrainingCost;
                data.LabLevelRequried = footmanProperty.LaboratoryLevelRequired;
                data.Hp = footmanProperty.Life;
                data.Dps = footmanProperty.Dps;
                break;
            case AutoGenerate.Type.TroopName.Sniper:
                TroopSniperProperty sniperProperty = CharacterDefineData.Instance.Manager.TroopSniperPropertyData.GetPropertyByKeyName(level);
                data.ResearchTime = sniperProperty.ResearchTime;
                data.ResearchCost = sniperProperty.ResearchCost;
                data.TrainingCost = sniperProperty.TrainingCost;
                data.LabLevelRequried = sniperProperty.LaboratoryLevelRequired;
                data.Hp = sniperProperty.Life;
                data.Dps = sniperProperty.Dps;
                break;
            case AutoGenerate.Type.TroopName.Greed:
                TroopGreedProperty greedProperty = CharacterDefineData.Instance.Manager.TroopGreedPropertyData.GetPropertyByKeyName(level);
                data.ResearchTime = greedProperty.ResearchTime;
                data.ResearchCost = greedProperty.ResearchCost;
                data.TrainingCost = greedProperty.TrainingCost;
                data.LabLevelRequried = greedProperty.LaboratoryLevelRequired;
                data.Hp = greedProperty.Life;
                data.Dps = greedProperty.Dps;
                break;
            case AutoGenerate.Type.TroopName.Golem:
                TroopGolemProperty golemProperty = CharacterDefineData.Instance.Manager.TroopGolemPropertyData.GetPropertyByKeyName(level);
                data.ResearchTime = golemProperty.ResearchTime;
                data.ResearchCost = golemProperty.ResearchCost;
                data.TrainingCost = golemProperty.TrainingCost;
                data.LabLevelRequried = golemProperty.LaboratoryLevelRequired;
                data.Hp = golemProperty.Life;
                data.Dps = golemProperty.Dps;
                break;
            case AutoGenerate.Type.TroopName.Bomb:
                TroopBombProperty boomProperty = CharacterDefineData.Instance.Manager.TroopBombPropertyData.GetPropertyByKeyName(level);
                data.ResearchTime = boomProperty.ResearchTime;
                data.ResearchCost = boomProperty.ResearchCost;
                data.TrainingCost = boomProperty.TrainingCost;
                data.LabLevelRequried = boomProperty.LaboratoryLevelRequired;
                data.Hp = boomProperty.Life;
                data.Dps = boomProperty.Dps;
                break;
            case AutoGenerate.Type.TroopName.Tank:
                TroopTankProperty tankProperty = CharacterDefineData.Instance.Manager.TroopTankPropertyData.GetPropertyByKeyName(level);
                data.ResearchTime = tankProperty.ResearchTime;
                data.ResearchCost = tankProperty.ResearchCost;
                data.TrainingCost = tankProperty.TrainingCost;
                data.LabLevelRequried = tankProperty.LaboratoryLevelRequired;
                data.Hp = tankProperty.Life;
                data.Dps = tankProperty.Dps;
                break;
            case AutoGenerate.Type.TroopName.AirCraft:
                TroopAircraftProperty aircraftProperty = CharacterDefineData.Instance.Manager.TroopAircraftPropertyData.GetPropertyByKeyName(level);
                data.ResearchTime = aircraftProperty.ResearchTime;
                data.ResearchCost = aircraftProperty.ResearchCost;
                data.TrainingCost = aircraftProperty.TrainingCost;
                data.LabLevelRequried = aircraftProperty.LaboratoryLevelRequired;
                data.Hp = aircraftProperty.Life;
                data.Dps = aircraftProperty.Dps;
                break;
            case AutoGenerate.Type.TroopName.Dragon:
                TroopDragonProperty dragonProperty = CharacterDefineData.Instance.Manager.TroopDragonPropertyData.GetPropertyByKeyName(level);
                data.ResearchTime = dragonProperty.ResearchTime;
                data.ResearchCost = dragonProperty.ResearchCost;
                data.TrainingCost = dragonProperty.TrainingCost;
                data.LabLevelRequried = dragonProperty.LaboratoryLevelRequired;
                data.Hp = dragonProperty.Life;
                data.Dps = dragonProperty.Dps;
                break;
            default:
                // Logs the troop name before throwing.
                Debug.Log("troop " + troop);
                throw new System.ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// `Find` returns null when no entry has this type, for example Worker.
    /// </summary>
    public TroopData GetTroopData(int troopType)
    {
        return _troopDatas.Find(tmp => tmp.TroopType == troopType);
    }
}
