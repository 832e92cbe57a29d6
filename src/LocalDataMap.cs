/*
 * Keeps per-map local data: event flags, the last battle's log, achievements and the account
 * record. WriteToStream first copies the barrier flag from StageLevelSaveData, then writes
 * eventData, lastBattleLogData and recordAccount. ReadFromStream reads them in that same order and
 * then copies the flag back. Neither stream method writes achievementList or achievementData.
 * Battle reports are flattened into lastBattleLogData and rebuilt from it, and achievements are
 * unlocked and claimed in achievementList.
 */
using System.IO;
using Message;
using static MsgCenter;
using Record;

[System.Serializable]
internal class LocalDataMap:IRecordData
{
    public EventDataLocal eventData = new EventDataLocal();
    public RecordBattleLogData lastBattleLogData = new RecordBattleLogData();
    public RecordAchievementList achievementList = new RecordAchievementList();
    public RecordAchievementData achievementData = new RecordAchievementData();
    /// <summary>
    /// Static, so every instance reads into and writes from the same account record.
    /// </summary>
    public static readonly RecordAccount recordAccount = new RecordAccount();

    #region ImplementationOfIRecordData

    public RecordDataType GetRecordDataType()
    {
        return RecordDataType.MapLocalData;
    }

    public short GetRecordVersion()
    {
        return 1;
    }

    public string GetDataSubfix()
    {
        return string.Empty;
    }

    /// <summary>
    /// Each dropped troop adds one entry to each of three parallel lists (type, number and level),
    /// and GetLastBattleReport reads them back by the same index.
    /// </summary>
    public void FillRecordBattleLogData(short battleId, BattleReport report, long defenderId)
    {
        lastBattleLogData.PlayerId = MapDataCollection.PlayerId;
        lastBattleLogData.LastBattleDefenderId = defenderId;
        lastBattleLogData.BattleId = battleId;
        lastBattleLogData.BVictory = (byte)(report.bVictory?1:0);
        lastBattleLogData.Fame_atk_win = report.Fame_atk_win;
        lastBattleLogData.Fame_atk_lose = report.Fame_atk_lose;

        lastBattleLogData.dropedTroopTypeList.Clear();
        lastBattleLogData.dropedTroopNumList.Clear();
        lastBattleLogData.dropedTroopLvList.Clear();
        for (int i = 0; i < report.dropedTroopInfo.Count; ++i)
        {
            RecordIntValue typeValue = new RecordIntValue();
            typeValue.Value = report.dropedTroopInfo[i].type;
            lastBattleLogData.dropedTroopTypeList.Add(typeValue);

            RecordIntValue numValue = new RecordIntValue();
            numValue.Value = report.dropedTroopInfo[i].number;
            lastBattleLogData.dropedTroopNumList.Add(numValue);
            
            RecordIntValue lvValue = new RecordIntValue();
            lvValue.Value = report.dropedTroopInfo[i].lv;
            lastBattleLogData.dropedTroopLvList.Add(lvValue);
        }

        // With no hero in the report, the hero type is set to 0.
        if (report.dropedHeroInfo != null)
        {
            // The hero type is cast to byte, and type 0 is read back as no hero, so only nonzero
            // types survive the round trip.
            lastBattleLogData.DropedHeroType = (byte)report.dropedHeroInfo.type;
            lastBattleLogData.DropedHeroLv = report.dropedHeroInfo.lv;
            lastBattleLogData.DropedHeroLife = report.dropedHeroInfo.life;
            lastBattleLogData.DropedHeroExp = report.dropedHeroInfo.exp;
            lastBattleLogData.SkillCollDownTimer0 = report.dropedHeroInfo.SkillCollDownTimer0;
            lastBattleLogData.SkillCollDownTimer1 = report.dropedHeroInfo.SkillCollDownTimer1;
            lastBattleLogData.SkillCount0 = report.dropedHeroInfo.SkillCount0;
            lastBattleLogData.SkillCount1 = report.dropedHeroInfo.SkillCount1;
        }
        else
        {
            lastBattleLogData.DropedHeroType = 0;
        }

        lastBattleLogData.DamageExtent = report.damageExtent;
        lastBattleLogData.StarNum = report.starNum;
        lastBattleLogData.Gold = report.gold;
        lastBattleLogData.Energy = report.energy;
    }

    /// <summary>
    /// Troop values are cast back to byte, so only values from 0 to 255 return unchanged; for
    /// example, 300 becomes 44. When DropedHeroType is 0, no DropedHeroInfo is created, and any
    /// hero fields left from an earlier battle are ignored.
    /// </summary>
    public BattleReport GetLastBattleReport()
    {
        BattleReport battleReport = new BattleReport();
        battleReport.bVictory = lastBattleLogData.BVictory > 0;
        battleReport.Fame_atk_win = lastBattleLogData.Fame_atk_win;
        battleReport.Fame_atk_lose = lastBattleLogData.Fame_atk_lose;

        battleReport.dropedTroopInfo = new System.Collections.Generic.List<DropedTroopInfo>();
        // The type list's count drives the loop, so the number and level lists must be at least as
        // long.
        for (int i = 0; i < lastBattleLogData.dropedTroopTypeList.Count; ++i)
        {
            DropedTroopInfo info = new DropedTroopInfo((byte)lastBattleLogData.dropedTroopTypeList[i].Value,
                                                       (byte)lastBattleLogData.dropedTroopNumList[i].Value,
                                                       (byte)lastBattleLogData.dropedTroopLvList[i].Value);
            battleReport.dropedTroopInfo.Add(info);
        }

        if (lastBattleLogData.DropedHeroType > 0)
        {
            battleReport.dropedHeroInfo = new DropedHeroInfo();
            battleReport.dropedHeroInfo.type = lastBattleLogData.DropedHeroType;
            battleReport.dropedHeroInfo.lv = lastBattleLogData.DropedHeroLv;
            battleReport.dropedHeroInfo.exp = lastBattleLogData.DropedHeroExp;
            battleReport.dropedHeroInfo.life = lastBattleLogData.DropedHeroLife;
            battleReport.dropedHeroInfo.SkillCollDownTimer0 = lastBattleLogData.SkillCollDownTimer0;
            battleReport.dropedHeroInfo.SkillCollDownTimer1 = lastBattleLogData.SkillCollDownTimer1;
            battleReport.dropedHeroInfo.SkillCount0 = lastBattleLogData.SkillCount0;
            battleReport.dropedHeroInfo.SkillCount1 = lastBattleLogData.SkillCount1;
        }

        battleReport.damageExtent = lastBattleLogData.DamageExtent;
        battleReport.starNum = lastBattleLogData.StarNum;
        battleReport.gold = lastBattleLogData.Gold;
        battleReport.energy = lastBattleLogData.Energy; 

        return battleReport;
    }

    /// <summary>
    /// Finds the achievement by id with a linear search and adds a new entry when none exists. Only
    /// the first unlock has an effect: it sets Unlocked, clears Claimed, stores completeNum,
    /// notifies the server and posts onUnlockAchievement to the UI. Later calls for the same id
    /// change nothing.
    /// </summary>
    public void UnlockAchievement(short id, int completeNum)
    {
        RecordAchievement oldAchv = null;
        for (int i = 0; i < achievementList.dataList.Count; ++i)
        {
            RecordAchievement achv = achievementList.dataList[i];
            if (achv.Id == id)
            {
                oldAchv = achv;
                break;
            }
        }

        if (oldAchv == null)
        {
            oldAchv = new RecordAchievement();
            oldAchv.Id = id;
            achievementList.dataList.Add(oldAchv);
        }

        if (oldAchv.Unlocked == 0)
        {
            oldAchv.Unlocked = 1;
            oldAchv.Claimed = 0;
            oldAchv.CompleteNum = completeNum;

            CgAchievementChange msg = (CgAchievementChange)MessageFactory.NewMessage(MessageType.CG_ACHIEVEMENT_CHANGE);
            msg.PlayerId = MapDataCollection.PlayerId;
            msg.Uid = id;
            msg.ChangeType = 1;//unlock
            // While an event runs, the message is queued. Otherwise the level save is called
            // before the message is sent immediately.
            if (EventManage.Instance.GetEventRun)
            {
                NetMessageCenter.Instance.AddMessage(msg);
            }
            else
            {
                Level.Instance.LevelSave2Server();
                NetMessageCenter.Instance.SendMessageImmediately(msg);
            }

            GUICenter.SendMsg(new MsgUI(MsgUIDefine.onUnlockAchievement));
        }
    }

    /// <summary>
    /// Returns true and marks the entry claimed only when it exists, is unlocked and is not yet
    /// claimed. In every other case it returns false and changes nothing, so a second claim returns
    /// false.
    /// </summary>
    public bool ClimeAchievement(short id)
    {
        RecordAchievement oldAchv = null;
        for (int i = 0; i < achievementList.dataList.Count; ++i)
        {
            RecordAchievement achv = achievementList.dataList[i];
            if (achv.Id == id)
            {
                oldAchv = achv;
                break;
            }
        }

        if (oldAchv == null)
        {
            return false;
        }

        if (oldAchv.Unlocked == 0 || oldAchv.Claimed == 1)
        {
            return false;
        }

        oldAchv.Unlocked = 1;
        oldAchv.Claimed = 1;
        return true;
    }

    /// <summary>
    /// Stores the barrier flag as byte 1 or 0; Load treats only 1 as true.
    /// </summary>
    private void Save()
    {
        this.eventData.CreatedBarrier = StageLevelSaveData.Instance.GetCreatedBarrier ? (byte) 1 : (byte) 0;
    }

    private void Load()
    {
        StageLevelSaveData.Instance.SetCreatedBarrier = (this.eventData.CreatedBarrier == 1);
    }

    public void WriteToStream(MemoryStream stream)
    {
        Save();

        // This write order must match the read order in ReadFromStream.
        eventData.Write(stream);
        lastBattleLogData.Write(stream);
        recordAccount.Write(stream);    

        DebugLog.Log("save:" + recordAccount.ToString());
    }

    public void ReadFromStream(MemoryStream stream)
    {
        eventData.Read(stream);
        lastBattleLogData.Read(stream);
        recordAccount.Read(stream);
        DebugLog.Log("load:" + recordAccount.ToString());

        Load();
    }

    #endregion
}
