using System.Collections.Generic;
using Message;
using Record;

/// <summary>
/// The stage progress of the player, loaded from the role record and sent back stage by stage
/// (CgRecordStageLevelInfo). The production bonus won with three stars lives in the role record.
/// </summary>
public class StageLevelSaveData
{
    private static StageLevelSaveData instance;

    private readonly List<StageLevelInfo> _stageLevelInfoList = new List<StageLevelInfo>();
    private bool _createdBarrier;

    public static StageLevelSaveData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StageLevelSaveData();
            }
            return instance;
        }
    }

    public List<StageLevelInfo> StageLevelInfoList
    {
        get { return _stageLevelInfoList; }
    }

    /// <summary>
    /// The same list, for the callers that refill it.
    /// </summary>
    public List<StageLevelInfo> SetStageLevelInfoList
    {
        get { return _stageLevelInfoList; }
    }

    public float GoldAdditionProduction
    {
        get { return RecordManager.Instance().CurrentMapData.roleRecord.GoldAdditionProduction; }
        set { RecordManager.Instance().CurrentMapData.roleRecord.GoldAdditionProduction = value; }
    }

    public float EnergyAdditionProduction
    {
        get { return RecordManager.Instance().CurrentMapData.roleRecord.EnergyAdditionProduction; }
        set { RecordManager.Instance().CurrentMapData.roleRecord.EnergyAdditionProduction = value; }
    }

    /// <summary>
    /// Whether the barrier of the home base has been created; kept in the local save.
    /// </summary>
    public bool GetCreatedBarrier
    {
        get { return _createdBarrier; }
    }

    public bool SetCreatedBarrier
    {
        set { _createdBarrier = value; }
    }

    /// <summary>
    /// The info of a stage; a stage never played gets a new, empty entry.
    /// </summary>
    public StageLevelInfo GetStageLevelInfo(int levelId)
    {
        StageLevelInfo info = _stageLevelInfoList.Find(item => item.LevelID == levelId);
        if (info == null)
        {
            info = new StageLevelInfo();
            info.LevelID = levelId;
            _stageLevelInfoList.Add(info);
        }
        return info;
    }

    public void LoadStageLeveldata(RecordStageLevelInfo[] records)
    {
        _stageLevelInfoList.Clear();
        foreach (RecordStageLevelInfo record in records)
        {
            StageLevelInfo info = new StageLevelInfo();
            info.LevelID = record.Uid;
            info.IsFinish = record.IsFinish != 0;
            info.IsPlay = record.IsPlay != 0;
            info.StarNumber = record.StarNumber;
            info.LevelEventIsGetEquip = record.IsGetEquip;
            info.Gold = record.Gold;
            info.Mana = record.Mana;
            _stageLevelInfoList.Add(info);
        }
    }

    /// <summary>
    /// Copies a stage's info into the role record and queues its change for the server.
    /// </summary>
    public void SendStageLeveldata(StageLevelInfo info)
    {
        List<RecordStageLevelInfo> records = RecordManager.Instance().CurrentMapData.roleRecord.StageLevelInfoList;
        RecordStageLevelInfo record = records.Find(item => item.Uid == info.LevelID);
        MsgDataChangedType changedType = MsgDataChangedType.modify;
        if (record == null)
        {
            record = new RecordStageLevelInfo();
            records.Add(record);
            changedType = MsgDataChangedType.add;
        }
        record.Uid = info.LevelID;
        record.IsFinish = (byte)(info.IsFinish ? 1 : 0);
        record.IsPlay = (byte)(info.IsPlay ? 1 : 0);
        record.StarNumber = info.StarNumber;
        record.IsGetEquip = info.LevelEventIsGetEquip;
        record.Gold = info.Gold;
        record.Mana = info.Mana;
        record.changedType = changedType;
        NetMessageCenter.Instance.AddMessage(MapChangesetCollection.Instance().encoder.OnSendChangedMessage_RecordStageLevelInfo(record));
        record.SetFieldNotChanged();
    }

    /// <summary>
    /// After a stage map is built: a stage fought before keeps only the gold and mana left in its
    /// storages after the last fight.
    /// </summary>
    public void LoadBuildingRes()
    {
        StageLevelInfo info = GetStageLevelInfo(LevelStageConfig.AttackMapID);
        if (!info.IsPlay)
        {
            return;
        }
        float gold = 0;
        float mana = 0;
        List<BuildingBase> buildings = Level.Instance.DefendRole.BuildingList;
        foreach (BuildingBase building in buildings)
        {
            if (building is BuildingGoldStorage)
            {
                gold += ((BuildingGoldStorage)building).Gold;
            }
            else if (building is BuildingManaStorage)
            {
                mana += ((BuildingManaStorage)building).Mana;
            }
        }
        // Every storage loses the same share, so the totals come down to what was left.
        float goldKept = gold > info.Gold && gold > 0 ? info.Gold / gold : 1;
        float manaKept = mana > info.Mana && mana > 0 ? info.Mana / mana : 1;
        foreach (BuildingBase building in buildings)
        {
            if (building is BuildingGoldStorage)
            {
                BuildingGoldStorage storage = (BuildingGoldStorage)building;
                storage.CostGold(storage.Gold * (1 - goldKept));
            }
            else if (building is BuildingManaStorage)
            {
                BuildingManaStorage storage = (BuildingManaStorage)building;
                storage.CostMana(storage.Mana * (1 - manaKept));
            }
        }
    }

    /// <summary>
    /// After a stage fight: keeps the gold and mana left in the stage's storages.
    /// </summary>
    public void SaveSaveBuildingRes()
    {
        StageLevelInfo info = GetStageLevelInfo(LevelStageConfig.AttackMapID);
        info.Gold = 0;
        info.Mana = 0;
        foreach (BuildingBase building in Level.Instance.DefendRole.BuildingList)
        {
            if (building is BuildingGoldStorage)
            {
                info.Gold += ((BuildingGoldStorage)building).Gold;
            }
            else if (building is BuildingManaStorage)
            {
                info.Mana += ((BuildingManaStorage)building).Mana;
            }
        }
        info.IsPlay = true;
    }
}
