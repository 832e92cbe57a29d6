/*
 * Tracks the troops housed in one camp building: the housing space they use, how many of each
 * troop type it holds, and the live soldier objects around it. Counts are kept in two
 * index-aligned lists, one of types and one of counts, and capacity is their summed housing space.
 * Each counted change is pushed into the map's troop-produced record through SyncRecord and
 * WriteFuncRecord. ReadFuncRecord loads counts and capacity from a record, StartWork then creates
 * or removes live soldiers to match those counts, and RefreshSolider aligns the counts to another
 * record. Update spawns queued soldiers one at a time, and SubUpdate shows a full-capacity hint.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using AutoGenerate.Data;
using AutoGenerate.Type;

/// <summary>
/// 兵营
/// </summary>
class BuildingCamp : BuildingBase
{
    /// <summary>
    /// 当前容量
    /// </summary>
    public int capacity;
    // 容量不足提示
    protected ItemLabel _fullStatus;
    // 显示状态
    private bool _showStatus;
    /// <summary>
    /// 兵营所管理的部队
    /// </summary>
    private readonly List<Soldier> _soldierList = new List<Soldier>();

    // 部队种类
    private readonly List<int> _soldierType = new List<int>();
    // 对于部队种类，数量
    private readonly List<int> _soldierNum = new List<int>();

    // 部队行动范围
    private readonly List<Navigation.NavPoly> _polyList = new List<Navigation.NavPoly>();

    /// 士兵创建间隔
    private float _deltaProduceTime;
    /// <summary>
    /// Seconds since the last completion sound. Update plays the sound once this passes 5 and stops
    /// adding to it at 5, so while a queue is being worked the sound plays at most about once every
    /// 5 seconds.
    /// </summary>
    private float _deltaSoundTime;
    /// 记录兵营创建好的士兵类型
    private readonly List<int> _producedList = new List<int>();
    /// 记录兵营创建好的士兵位置
    private readonly List<Vector3> _producedListPos = new List<Vector3>();

    /// <summary>
    /// The camp starts with no housing space used; the add methods or ReadFuncRecord fill in the
    /// counts and capacity later.
    /// </summary>
    public BuildingCamp(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
        capacity = 0;
    }

    /// <summary>
    /// 增加士兵
    /// </summary>
    /// <param name="soldierType">部队类型</param>
    /// <param name="barrack">兵营</param>
    public void AddSoldier(int soldierType, BuildingBarracks barrack)
    {
        // 依照士兵所需占地制作相对于的士兵
        int neededSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)soldierType).HousingSpace;
        int leftSpace = GetLeftCapacity();
        // Left space is this level's maximum minus space already used, and queued troops count as
        // used. Example: max 20 and used 15 leave 5; a troop needing 6 fails 5 < 6, so nothing is
        // created.
        if (leftSpace < neededSpace)
        {
            return;
        }
        // Only this entry point checks space; the Unsafe overloads add regardless of capacity, so
        // their callers must check GetLeftCapacity themselves.
        AddSoldierUnsafe(soldierType, barrack);
    }

    /// <summary>
    /// Finds this camp's troop-produced record by id in the current map data, or creates and
    /// registers one if none exists. It then overwrites the record's type and count lists from the
    /// in-memory counts and flags both lists as changed. The null check catches a found record that
    /// is not a RecordTroopProduced.
    /// </summary>
    private void SyncRecord()
    {
        RecordBase recordBase = RecordManager.Instance().CurrentMapData.GetRecordByType(Record.RecordType.RecordTroopProduced, id);
        Record.RecordTroopProduced record;
        if (recordBase == null)
        {
            record = new Record.RecordTroopProduced();
            RecordManager.Instance().CurrentMapData.troopProducedRecords.Add(record);
        }
        else
        {
            record = recordBase as Record.RecordTroopProduced;
        }
        if (record == null)
        {
            return;
        }
        WriteFuncRecord(record);
        record.SetTroopTypeListChanged();
        record.SetTroopNumListChanged();
    }

    /// <summary>
    /// 异步创建部队
    /// </summary>
    /// <param name="soldier">部队</param>
    public void AddSoldierUnsafe(Soldier soldier)
    {
        // Takes a soldier that already exists and charges its housing space. It binds the soldier
        // to this camp, makes it walk to the camp, sends the production quest message, raises the
        // count for its type and syncs the record.
        int neededSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)soldier.soldierType).HousingSpace;
        // 增加容量
        capacity += neededSpace;
        soldier.HousingCamp = this;
        soldier.SetVisiable(true, false);
        soldier.Move2Camp();
        _soldierList.Add(soldier);
        MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.ProduceSoldier, soldier.soldierType));


        // The type and count lists are index-aligned: a known type has its count raised at the
        // same index, and an unseen type is appended with count 1.
        if (_soldierType.Contains(soldier.soldierType))
        {
            int index = _soldierType.FindIndex(tmp => tmp == soldier.soldierType);
            _soldierNum[index]++;
        }
        else
        {
            _soldierType.Add(soldier.soldierType);
            _soldierNum.Add(1);
        }
        SyncRecord();
    }

    /// <summary>
    /// Queues a soldier for delayed spawning instead of creating it now. Space, count and record
    /// are updated at once, and Update creates the soldier at pos later. Both queue lists must stay
    /// the same length, because Update consumes index 0 of each together.
    /// </summary>
    public void AddSoldierListUnsafe(int soldier, Vector3 pos)
    {
        int neededSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)soldier).HousingSpace;
        // 增加容量
        _producedList.Add(soldier);
        _producedListPos.Add(pos);
        capacity += neededSpace;
        if (_soldierType.Contains(soldier))
        {
            int index = _soldierType.FindIndex(tmp => tmp == soldier);
            _soldierNum[index]++;
        }
        else
        {
            _soldierType.Add(soldier);
            _soldierNum.Add(1);
        }
        SyncRecord();
    }

    /// <summary>
    /// 异步创建部队
    /// </summary>
    /// <param name="soldierType">部队类型</param>
    /// <param name="barrack">兵营</param>
    public void AddSoldierUnsafe(int soldierType, BuildingBarracks barrack)
    {
        // The soldier spawns at the barracks' door position.
        AddSoldierUnsafe(soldierType, barrack.DoorPosition);
    }

    /// <summary>
    /// 异步创建部队
    /// </summary>
    /// <param name="soldierType">部队类型</param>
    /// <param name="pos">兵营</param>
    public void AddSoldierUnsafe(int soldierType, Vector3 pos)
    {
        // Creates the soldier at pos, then hands it to the Soldier overload, which does the
        // charging, counting and record sync.
        Soldier soldier = SoldierFactory.CreateTroop(_role, pos, soldierType, 0);
        AddSoldierUnsafe(soldier);
    }

    /// <summary>
    /// 异步创建部队
    /// </summary>
    /// <param name="soldierType">部队类型</param>
    public void AddSoldierUnsafe(int soldierType)
    {
        // 依照士兵所需占地制作相对于的士兵
        int neededSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)soldierType).HousingSpace;
        // 增加容量
        capacity += neededSpace;
        // Unlike the position overloads, this one spawns at the camp's root and sets the soldier
        // patrolling the camp instead of walking to it; RefreshSolider uses it to add missing
        // troops.
        Soldier soldier = SoldierFactory.CreateTroop(_role, RootPostion, soldierType, 0);
        soldier.HousingCamp = this;
        soldier.SetVisiable(true, false);
        soldier.PatrolCamp();
        _soldierList.Add(soldier);
        MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.ProduceSoldier, soldierType));

        if (_soldierType.Contains(soldierType))
        {
            int index = _soldierType.FindIndex(tmp => tmp == soldierType);
            _soldierNum[index]++;
        }
        else
        {
            _soldierType.Add(soldierType);
            _soldierNum.Add(1);
        }
        SyncRecord();
    }

    /// <summary>
    /// Returns the recorded count for a type, not the number of live soldier objects, and returns 0
    /// for a type never added.
    /// </summary>
    public int GetSoldierNum(int soldierType)
    {
        if (_soldierType.Contains(soldierType))
        {
            int index = _soldierType.FindIndex(tmp => tmp == soldierType);
            return _soldierNum[index];
        }
        return 0;
    }

    /// <summary>
    /// 异步摧毁部队
    /// </summary>
    /// <param name="soldierType">部队类型</param>
    public void RemoveSoldierUnsafe(int soldierType)
    {
        if (_soldierType.Contains(soldierType))
        {
            int index = _soldierType.FindIndex(tmp => tmp == soldierType);
            // Nothing happens for an unknown type or a count already at 0, so repeated calls
            // cannot take the count or capacity below the recorded troops.
            if (_soldierNum[index] > 0)
            {
                // 依照士兵所需占地制作相对于的士兵
                int neededSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)soldierType).HousingSpace;
                // 减少容量
                capacity -= neededSpace;
                _soldierNum[index]--;
                // The first live soldier of that type is removed; if none is alive, only the count
                // and capacity change.
                var soldier = _soldierList.Find(tmp => tmp.soldierType == soldierType);
                if (soldier != null)
                {
                    _soldierList.Remove(soldier);
                    soldier.Dismantle();
                }
                SyncRecord();
            }
        }
    }

    /// <summary>
    /// Creates a live soldier for a type without touching the counts or the record; StartWork uses
    /// it to restore objects for troops that are already counted. StartWork's recount replaces the
    /// capacity change made here.
    /// </summary>
    public void ReAddSoliderUnsafe(int soldierType)
    {
        // 依照士兵所需占地制作相对于的士兵
        int neededSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)soldierType).HousingSpace;
        // 增加容量
        capacity += neededSpace;
        Soldier soldier = SoldierFactory.CreateTroop(_role, RootPostion, soldierType, 0);
        soldier.HousingCamp = this;
        soldier.SetVisiable(true, false);
        soldier.PatrolCamp();
        _soldierList.Add(soldier);
    }

    /// <summary>
    /// Removes one live soldier of a type and leaves its count unchanged, for StartWork when more
    /// soldiers exist than are counted. It also lowers capacity and syncs the record before
    /// StartWork recomputes capacity.
    /// </summary>
    public void ReRemoveSoliderUnsafe(int soldierType)
    {
        if (_soldierType.Contains(soldierType))
        {
            int index = _soldierType.FindIndex(tmp => tmp == soldierType);
            // 依照士兵所需占地制作相对于的士兵
            int neededSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)soldierType).HousingSpace;
            // 减少容量
            capacity -= neededSpace;
            var soldier = _soldierList.Find(tmp => tmp.soldierType == soldierType);
            if (soldier != null)
            {
                _soldierList.Remove(soldier);
                soldier.Dismantle();
            }
            SyncRecord();
        }
    }

    // 清除所有部队
    /// <summary>
    /// 军队列表 只是用于销毁创建，不包括记录在里面了
    /// </summary>
    public void RemovAllSolider()
    {
        // The list is cleared only after the loop, because removing items inside a foreach over
        // the same List would break the enumeration.
        foreach (var tempSoldier in _soldierList)
        {
            tempSoldier.Destroy();
        }
        _soldierList.Clear();
        _soldierType.Clear();
        _soldierNum.Clear();
        capacity = 0;
    }

    /// <summary>
    /// 获取当前剩余容量
    /// </summary>
    public int GetLeftCapacity()
    {
        // Goes negative when the Unsafe adds have pushed used space past the maximum.
        return GetMaxCapacity() - capacity;
    }

    /// <summary>
    /// 获取最大容量
    /// </summary>
    public int GetMaxCapacity()
    {
        // Level 0 has no capacity; any other level reads TroopCapacity from the camp property
        // table.
        if (BuildingLevel == 0)
        {
            return 0;
        }
        return GetPropertyData(BuildingLevel).TroopCapacity;
    }

    public int GetMaxCapacity(int level)
    {
        // -1 stands for the current level, 0 gives 0, and levels above LevelMax are clamped.
        // Example: asking for level 7 with 5 table rows reads the level-5 row.
        if (level == -1)
        {
            level = BuildingLevel;
        }
        if (level == 0)
        {
            return 0;
        }
        if (level > LevelMax)
        {
            level = LevelMax;
        }
        return GetPropertyData(level).TroopCapacity;
    }

    /// <summary>
    /// These return the live lists themselves, not copies, so a caller's edits change this camp's
    /// state directly and must keep the type and count lists index-aligned.
    /// </summary>
    public List<Soldier> SoldierList
    {
        get { return _soldierList; }
    }

    public List<int> SoldierType
    {
        get { return _soldierType; }
    }

    public List<int> SoldierNum
    {
        get { return _soldierNum; }
    }


    /// <summary>
    /// The main-building requirement, mana cost and time of an upgrade all read the camp table row
    /// for BuildingLevel + 1.
    /// </summary>
    public override int UpgradeRequireMainLevel
    {
        get
        {
            return CharacterDefineData.Instance.Manager.CampPropertyData.GetPropertyByKeyName(BuildingLevel + 1).MainBuildingLv;
        }
    }

    /// <summary>
    /// The maximum level is the number of rows in the camp property table; GetMaxCapacity(level)
    /// clamps to it.
    /// </summary>
    public override int LevelMax
    {
        get { return CharacterDefineData.Instance.Manager.CampPropertyData.CampPropertyList.Count; }
    }

    protected override int GetHpMax
    {
        get { return CharacterDefineData.Instance.Manager.CampPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Hitpoints; }
    }
    /// <summary>
    /// Upgrading a camp costs no gold; only the mana cost comes from the table.
    /// </summary>
    public override int UpgradingCostGold
    {
        get
        {
            return 0;
        }
    }
    public override int UpgradingCostMana
    {
        get
        {
            return CharacterDefineData.Instance.Manager.CampPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostMana;
        }
    }
    public override int UpgradingTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.CampPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime;
        }
    }

    /// <summary>
    /// 获取建筑数值数据
    /// </summary>
    public CampProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.CampPropertyData.GetPropertyByKeyName(level);
    }

    public override int EXP
    {
        get { return CharacterDefineData.Instance.Manager.CampPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Exp; }
    }


    /// <summary>
    /// 获取建筑大小数据
    /// </summary>
    public CampSizeProperty GetSizePropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.CampSizePropertyData.GetPropertyByKeyName(level);
    }

    /// <summary>
    /// Scale, shadow and position offsets come from the separate camp size table, keyed by level
    /// the same way.
    /// </summary>
    public override float ScaleX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleX; }
    }

    public override float ScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ScaleY; }
    }

    public override float ShadowScaleX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleX; }
    }
    public override float ShadowScaleY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowScaleY; }
    }

    /// <summary>
    /// 为了特殊的模型阴影有偏差的情况的
    /// </summary>
    public override float ShadowPosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosX; }
    }
    /// <summary>
    /// 为了特殊的模型阴影有偏差的情况的
    /// </summary>
    public override float ShadowPosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosY; }
    }
    /// <summary>
    /// 为了特殊的模型阴影有偏差的情况的
    /// </summary>
    public override float ShadowPosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).ShadowPosZ; }
    }

    /// <summary>
    /// 为了特殊的模型位置有偏差的情况的
    /// </summary>
    public override float PosX
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosX; }
    }
    /// <summary>
    /// 为了特殊的模型位置有偏差的情况的
    /// </summary>
    public override float PosY
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosY; }
    }
    /// <summary>
    /// 为了特殊的模型位置有偏差的情况的
    /// </summary>
    public override float PosZ
    {
        get { return GetSizePropertyData(BuildingLevelNoneZero).PosZ; }
    }

    /// <summary>
    /// Saves use the camp-specific building record type.
    /// </summary>
    public override BuildingRecord CreateBuildingRecord()
    {
        BuildingRecord record = new RecordBuildingCamp();
        return record;
    }

    /// <summary>
    /// After the base fields, the record's troop lists are rebuilt from scratch. Types whose count
    /// is 0 or less are skipped, so the two lists stay the same length and hold only present
    /// troops. Example: types [3, 5] with counts [0, 2] are written as types [5] and counts [2].
    /// </summary>
    public override void WriteFuncRecord(RecordBase record)
    {
        base.WriteFuncRecord(record);
        Record.RecordTroopProduced r = record as Record.RecordTroopProduced;
        if (r != null)
        {
            r.troopTypeList.Clear();
            r.troopNumList.Clear();
            for (int i = 0; i < _soldierType.Count; i++)
            {
                if (_soldierNum[i] <= 0)
                {
                    continue;
                }
                Record.RecordIntValue rv = new Record.RecordIntValue();
                rv.Value = _soldierType[i];
                r.troopTypeList.Add(rv);
                rv = new Record.RecordIntValue();
                rv.Value = _soldierNum[i];
                r.troopNumList.Add(rv);
            }
        }
    }

    /// <summary>
    /// Replaces the counts with the record's lists, which must be the same length and aligned by
    /// index, then recomputes capacity. Live soldiers are not created here; StartWork does that.
    /// </summary>
    public override void ReadFuncRecord(RecordBase record)
    {
        base.ReadFuncRecord(record);
        Record.RecordTroopProduced r = record as Record.RecordTroopProduced;
        if (r == null)
        {
            return;
        }

        _soldierType.Clear();
        foreach (Record.RecordIntValue rv in r.troopTypeList)
        {
            _soldierType.Add(rv.Value);
        }
        _soldierNum.Clear();
        foreach (Record.RecordIntValue rv in r.troopNumList)
        {
            _soldierNum.Add(rv.Value);
        }

        // 录制军队
        capacity = 0;
        // Capacity is the sum of housing space times count. Example: counts [2, 1] for types
        // needing 1 and 5 space give 1 + 1 + 5 = 7.
        for (int i = 0; i < _soldierType.Count; i++)
        {
            int neededSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)_soldierType[i]).HousingSpace;
            for (int j = 0; j < _soldierNum[i]; j++)
            {
                capacity += neededSpace;
            }
        }
    }

    /// <summary>
    /// 影响建筑（改变级别，大小等状态）
    ///   不产生立即效果
    /// </summary>
    public override void StartWork()
    {
        base.StartWork();

        //	恢复军队
        for (int i = 0; i < _soldierType.Count; i++)
        {
            //		如果部队不足 则建造缺少的部队  如果部队过多 则删除过多的部队
            int realSoldierNum = ExistSoldier(_soldierType[i]);
            // Each counted type is compared with its live soldiers, and soldiers are created or
            // removed until they match, while the counts stay as loaded. Example: count 3 with 1
            // live soldier gives diff 2, so two are created; count 1 with 4 live gives diff -3, so
            // three are removed.
            int diff = _soldierNum[i] - realSoldierNum;
            if (diff > 0)
            {
                for (int j = 0; j < diff; j++)
                {
                    ReAddSoliderUnsafe(_soldierType[i]);
                }
            }
            else if (diff < 0)
            {
                diff *= -1;

                for (int j = 0; j < diff; j++)
                {
                    ReRemoveSoliderUnsafe(_soldierType[i]);
                }
            }
        }

        // 录制军队
        capacity = 0;
        // Capacity is rebuilt from the counts after reconciliation, because the ReAdd and ReRemove
        // calls above change it.
        for (int i = 0; i < _soldierType.Count; i++)
        {
            int neededSpace = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)_soldierType[i]).HousingSpace;
            for (int j = 0; j < _soldierNum[i]; j++)
            {
                capacity += neededSpace;
            }
        }
    }

    /// <summary>
    /// 找到指定类型的士兵的实际数量
    /// </summary>
    private int ExistSoldier(int soldierType)
    {
        // Counts live soldier objects only, the figure StartWork compares against the recorded
        // counts.
        int count = 0;
        for (int i = 0; i < _soldierList.Count; i++)
        {
            if (_soldierList[i].soldierType == soldierType)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 以记录为准更新兵营的部队
    /// </summary>
    public void RefreshSolider(Record.RecordTroopProduced record)
    {
        //遍历兵营记录的士兵
        for (int i = 0; i < _soldierType.Count; i++)
        {
            // Only this camp's own types are visited; types that appear only in the given record
            // are not added. Matching entries raise or lower the count through AddSoldierUnsafe
            // and RemoveSoldierUnsafe, which also create or remove live soldiers and sync the
            // record. The record's type and count lists are read by the same index.
            bool flag = false;
            //遍历用于比较的记录的士兵
            for (int j = 0; j < record.troopTypeList.Count; j++)
            {
                int type = record.troopTypeList[j].Value;
                int num = record.troopNumList[j].Value;
                if (_soldierType[i] == type)
                {
                    flag = true;
                    //兵营记录的士兵数量少于用于比较的士兵数量
                    if (_soldierNum[i] < num)
                    {
                        //士兵种类需要增加一些
                        int diff = num - _soldierNum[i];
                        for (int k = 0; k < diff; k++)
                        {
                            AddSoldierUnsafe(type);
                        }
                    }
                    else if (_soldierNum[i] > num)//兵营记录的士兵数量多于用于比较的士兵数量
                    {
                        //如果过多 则删除过多的
                        int diff = _soldierNum[i] - num;
                        for (int k = 0; k < diff; k++)
                        {
                            RemoveSoldierUnsafe(type);
                        }
                    }
                }
            }

            //如果用于比较的记录中不存在兵营的士兵记录 则将兵营的士兵记录删除。
            if (!flag)
            {
                // The count is copied first, because each RemoveSoldierUnsafe call lowers
                // _soldierNum[i] during the loop. The type is emptied to 0 but stays in the type
                // list.
                int num = _soldierNum[i];
                for (int j = 0; j < num; j++)
                {
                    RemoveSoldierUnsafe(_soldierType[i]);
                }
            }
        }
    }

    public override void OnPullDown(bool onlyRelease)
    {
        // The tile position is captured before the base handles the release. If the building ends
        // where it started the soldiers stay put; otherwise each walks to the camp's new place.
        var lastCenterTile = _lastPos;
        base.OnPullDown(onlyRelease);
        if (_lastPos.Equals(lastCenterTile))
        {
            return;
        }

        // 地图移动
        foreach (var soldier in _soldierList)
        {
            soldier.Move2Camp();
        }
    }

    // 制造计时
    protected override void Update()
    {
        base.Update();
        if (_producedList.Count > 0)
        {
            // Spawns the oldest queued soldier once more than 0.2 s have passed. The timer
            // advances only while the queue is non-empty and resets after each spawn, so a batch
            // appears about every 0.2 s. Space and counts were charged at enqueue, so this step
            // only creates the object.
            if (_deltaProduceTime > 0.2)
            {
                Soldier soldier = SoldierFactory.CreateTroop(_role, _producedListPos[0], _producedList[0], 0);
                soldier.HousingCamp = this;
                soldier.SetVisiable(true, false);
                soldier.Move2Camp();
                _soldierList.Add(soldier);
                MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.ProduceSoldier, soldier.soldierType));

                // Index 0 is removed from both lists together, keeping each spawn's type and
                // position paired.
                _producedList.RemoveAt(0);
                _producedListPos.RemoveAt(0);
                _deltaProduceTime = 0;
            }
            if (_deltaSoundTime > 5.0f)
            {
                AudioManager.Instance.PlayClip("sfx_work_done", AudioManager.AudioType.sfx, false, false);
                _deltaSoundTime = 0;
            }
            _deltaProduceTime += Time.deltaTime;
        }
        if (_deltaSoundTime < 5.0f)
        {
            _deltaSoundTime += Time.deltaTime;
        }
    }

    protected override void SubUpdate()
    {
        base.SubUpdate();
        // Fullness comes from the role's camp manager over all housing space, not this camp alone,
        // and the hint stays hidden while the camp is selected.
        if (!_isSelected && _role.CampManager.GetLeftHouseSpace() == 0)
        {
            ShowFull();
        }
        else
        {
            HideFull();
        }
    }

    private void ShowFull()
    {
        // The flag limits the work to once per show. It is set before the hint-manager check, so
        // with no manager later calls also return early until HideFull clears it.
        if (_showStatus)
        {
            return;
        }
        _showStatus = true;
        if (_topHintManager == null)
        {
            return;
        }
        // The Unity object test also treats a destroyed label as missing. The label is created
        // once from the pool, attached to the game UI, filled with localized text and registered
        // with the top-hint manager; later shows only re-show an inactive BuildingStatus hint.
        if (!_fullStatus)
        {
            //创建一个容量已满的UI
            GameObject status = ObjectPoolManager.Instance.CreateObject(@"ui/FullStatus");
            Level.Instance.AttachGameUI(status.transform);
            _fullStatus = status.GetComponentInChildren<ItemLabel>();
            _fullStatus.FillData(Localization.instance.Get("STATU_SUPPLY_FULL"));

            _topHintManager.Add(status, TopHintType.BuildingStatus, 4);
            _topHintManager.Sort();
            _topHintManager.Show(TopHintType.BuildingStatus);
            _topHintManager.RePosition();

            _fullStatus.transform.localScale = Vector3.one;
        }
        else
        {
            if (_fullStatus && !_fullStatus.gameObject.activeSelf)
            {
                _topHintManager.Show(TopHintType.BuildingStatus);
                _topHintManager.RePosition();
            }
        }
    }

    private void HideFull()
    {
        if (!_showStatus)
        {
            return;
        }
        _showStatus = false;
        // Hides only when the label exists and is active; the flag is already cleared, so the next
        // ShowFull runs again.
        if (_fullStatus && _fullStatus.gameObject.activeSelf)
        {
            _topHintManager.Hide(TopHintType.BuildingStatus);
        }
    }
}
