/*
 * Holds one player's map save state as typed record lists (buildings, resource producers, troop
 * producers, troop camps, sundries) plus a role record and a troop-technology record. It keeps
 * that state in step with both the server and the live scene. Server messages fill the records
 * through ReadFromNetMessage and the partial Read*FromNetMessage methods, and ToNetMessage packs
 * them back into macro arrays for upload. RefeshByType copies current scene state into the
 * records: it marks them modified, adds records for new objects and drops records whose object is
 * gone, updating UidTool as it goes. Static fields carry session-wide values such as player id,
 * shield timers and gem purchase count, shared by every instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Message;
using Record;

public class MapDataCollection 
{
    /// <summary>
    /// Set to true by DeleteData and read at the start of SaveRms; nothing shown here sets it back
    /// to false.
    /// </summary>
    public static bool debug_will_delete_rms = false;
    public RoleRecord roleRecord = new RoleRecord();
    public MsgDataList<RecordBuildingInfo> buildingRecords = new MsgDataList<RecordBuildingInfo>();
    public MsgDataList<RecordResourceProducing> resourceProducingRecords = new MsgDataList<RecordResourceProducing>();
    public MsgDataList<RecordTroopProducing> troopProducingRecords = new MsgDataList<RecordTroopProducing>();
    public MsgDataList<RecordTroopProduced> troopProducedRecords = new MsgDataList<RecordTroopProduced>();
    public RecordTroopTechnology troopTechnologyRecord = new RecordTroopTechnology();
    public MsgDataList<RecordSundry> sundryRecords = new MsgDataList<RecordSundry>();
    public RecordStringValue StringCollection = new RecordStringValue();
    public string NickName = string.Empty;

    /// <summary>
    /// Assigned straight from the GcAllInfo message; since arrays are reference types, this shares
    /// the message's array rather than building records from it.
    /// </summary>
    public AllianceTroopMacro[] allianceTroop;

    /// <summary>
    /// level, fame and CurrTitle are set only by the GcGetPlayerDetails overload of
    /// ReadFromNetMessage.
    /// </summary>
    public int level;
    public int fame;
    public int CurrTitle;

    /// <summary>
    /// Each new instance reloads the Uid record from RMS, the same single call that LoadRms makes.
    /// </summary>
    public MapDataCollection()
    {
        RMS.Instance.LoadRecord(RecordDataType.Uid);
    }

    public const long defaultPlayerId = 0 ;
    /// <summary>
    /// Static, so every instance sees the same id; ToNetMessage passes it as the first argument of
    /// CgAllInfo.
    /// </summary>
    public static long PlayerId = defaultPlayerId;
    public static int SessionId = 0;
    public static bool HasBinded = false;
    public static bool HasShowBind = false;
    
    public static int PlayerBuyGemCount = 0;
    /// <summary>
    /// True only while the count is exactly 0; any other value, including a negative one, counts as
    /// having bought.
    /// </summary>
    public static bool IsUserFirstBuy { get { return PlayerBuyGemCount == 0; } }

    public static TimerManager.Timer TimerShieldLeft = new TimerManager.Timer(0);
    public static TimerManager.Timer TimerShieldBuyCd = new TimerManager.Timer(0);

    /// <summary>
    /// Buying a shield is allowed only when the cooldown timer reports exactly 0 time left.
    /// </summary>
    public static bool CanBuyShield { get { return TimerShieldBuyCd.RealTimeLeft == 0; } }

    public static long LastOnLineTime = 0;
    /// <summary>
    /// Copied from SundryRefreshNum in ReadFromNetMessage(GcAllInfo).
    /// </summary>
    public static int CreateNewSundries = 0;

    const int MaxRecordCount = 512;

    /// <summary>
    /// 更新Shield状态，会有定时器
    /// </summary>
    /// <param name="cd">购买shield cd时间</param>
    /// <param name="shield"> shield剩余时间</param>
    public static void UpdateShieldTime(int cd, int shield)
    {
        // Both timers are reset first, so the notification below is based on the timer's
        // RealTimeLeft and not directly on the shield argument.
        Debug.Log("update shield cd:" + cd + ",shield:" + shield);
        TimerShieldBuyCd.SetTimer(cd);
        TimerShieldLeft.SetTimer(shield);

        // Thirty minutes is 30 * 60 = 1800 seconds. For example, a shield of 7200 seconds gives t
        // = 5400, so the reminder fires 5400 seconds from now. A shield of 1800 or less gives t <=
        // 0 and cancels the reminder.
        long t = TimerShieldLeft.RealTimeLeft - (30 * 60); //比规定时间提前30分钟

        if (t > 0)
        {
            var msg = Localization.instance.Get("NOTIFY_SHIELDRUNOUTINONEHOUR");
            // t is narrowed to int and passed as the notification delay, together with the
            // localized text.
            NotificationManager.Instance.SetOrUpdateNotifySameType(LeNotification.NotifyType.ShieldRunOutInOneHour, (int)t, msg);
        }
        else
        {
            // No reminder is left pending when the shield has thirty minutes or less remaining.
            NotificationManager.Instance.CancelNotify(LeNotification.NotifyType.ShieldRunOutInOneHour);
        }
    }

    /// <summary>
    /// Rebuilds only buildingRecords and sundryRecords from the scene, then fills roleRecord; the
    /// other record lists are left as they were.
    /// </summary>
    public void PrepareDefaultMapdata() 
    {
        List<BuildingBase> list_building = Level.Instance.PlayerRole.BuildingList;
        buildingRecords.Clear();
        foreach (BuildingBase building in list_building) {
            RecordBuildingInfo r = new RecordBuildingInfo();
            // Registers the scene object's id with UidTool before saving, so the id is known as
            // used.
            UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).UseBuildingUid(building.id);
            building.SaveToRecord(r);
            buildingRecords.Add(r);
        }

        List<SundryBase> list_sundries = Level.Instance.PlayerRole.SundriesManager.SundryList;
        sundryRecords.Clear();
        foreach (SundryBase sundry in list_sundries)
        {
            RecordSundry r = new RecordSundry();
            // Sundries go through the same UseBuildingUid call, but on the sundry uid type.
            UidTool.Instance.GetUIDInfo(UidTool.UIDType.sundry).UseBuildingUid(sundry.id);
            sundry.SaveToRecord(r);
            sundryRecords.Add(r);
        }
        Level.Instance.PlayerRole.FillRoleRecord(roleRecord);
    }

    /// <summary>
    /// 从网络消息中获取数据
    /// </summary>
    /// <param name="msg"></param>
    public void ReadFromNetMessage(GcAllInfo msg)
    {
        // Full load: every record list is cleared and refilled from the message, and uid counters,
        // alliance troops and shield timers are reset too.
        CreateNewSundries = msg.SundryRefreshNum;
        NickName = msg.NickName;

        // Sets the uid counters from the server's highest building and sundry uids.
        UidTool.UIDInfo.SetUid(msg.BuildingMaxUid, msg.SundryMaxUid);

        roleRecord.RefeshFromMacro(msg.RoleRecord);

        // Rebuilt by hand after RefeshFromMacro, so the stage list ends up holding exactly the
        // message's entries, or none if the array is null.
        roleRecord.StageLevelInfoList.Clear();
        RecordStageLevelInfoMacro[] tempInfoMacro = msg.RoleRecord.StageLevelInfoList;
        if (tempInfoMacro != null)
        {
            foreach (RecordStageLevelInfoMacro item in tempInfoMacro)
            {
                RecordStageLevelInfo temp_level_info = new RecordStageLevelInfo();
                temp_level_info.Uid = item.Uid;
                // The message's bools become bytes: true gives 1 and false gives 0.
                temp_level_info.IsPlay = (byte)(item.IsPlay ? 1 : 0);
                temp_level_info.IsFinish = (byte)(item.IsFinish ? 1 : 0);
                temp_level_info.Gold = item.Gold;
                temp_level_info.Mana = item.Mana;
                temp_level_info.StarNumber = item.StarNumber;
                temp_level_info.IsGetEquip = item.IsGetEquip;
                roleRecord.StageLevelInfoList.Add(temp_level_info);
            }
        }

        // Each list is cleared before the null check, so a null array from the server leaves the
        // list empty rather than keeping old entries.
        buildingRecords.Clear();
        if (msg.BuildingRecords != null) {
            foreach (RecordBuildingInfoMacro r in msg.BuildingRecords)
            {
                RecordBuildingInfo rd = new RecordBuildingInfo();
                rd.RefeshFromMacro(r);
                buildingRecords.Add(rd);
            }
        }

        resourceProducingRecords.Clear();
        if(msg.ResourceProducingRecords != null){
            foreach (RecordResourceProducingMacro r in msg.ResourceProducingRecords)
            {
                RecordResourceProducing rd = new RecordResourceProducing();
                rd.RefeshFromMacro(r);
                resourceProducingRecords.Add(rd);
            }
        }

        troopProducingRecords.Clear();
        if(msg.TroopProducingRecords != null){
            foreach (RecordTroopProducingMacro r in msg.TroopProducingRecords)
            {
                RecordTroopProducing rd = new RecordTroopProducing();
                rd.RefeshFromMacro(r);
                troopProducingRecords.Add(rd);
            }
        }

        troopProducedRecords.Clear();
        if(msg.TroopProducedRecords != null){
            foreach (RecordTroopProducedMacro r in msg.TroopProducedRecords)
            {
                RecordTroopProduced rd = new RecordTroopProduced();
                rd.RefeshFromMacro(r);
                troopProducedRecords.Add(rd);
            }
        }

        // The technology record is refreshed in place, not recreated.
        troopTechnologyRecord.RefeshFromMacro(msg.TroopTechnologyRecord);
        
        sundryRecords.Clear();
        if (msg.SundryRecord != null)
        {
            foreach (RecordSundryMacro r in msg.SundryRecord)
            {
                RecordSundry rd = new RecordSundry();
                rd.RefeshFromMacro(r);
                sundryRecords.Add(rd);
            }
        }

        //update alliance troop 
        allianceTroop = msg.AllianceTroop;

        //update shield time
        UpdateShieldTime(msg.ShieldBuyCdLeftTime ,msg.ShieldLeftTime);
    }

    /// <summary>
    /// 从网络消息中获取数据
    /// </summary>
    /// <param name="msg"></param>
    public void ReadFromNetMessage(GcGetPlayerDetails msg)
    {
        // Same list reload as the GcAllInfo overload, but it also sets name, title, level and
        // fame. It does not touch uid counters, the stage list, alliance troops or shield timers.
        NickName = msg.PlayerName;
        CurrTitle = msg.PlayerTitle;
        level = msg.PlayerLevel;
        fame = msg.PlayerFame;

        roleRecord.RefeshFromMacro(msg.RoleRecord);

        buildingRecords.Clear();
        if (msg.BuildingRecords != null)
        {
            foreach (RecordBuildingInfoMacro r in msg.BuildingRecords)
            {
                RecordBuildingInfo rd = new RecordBuildingInfo();
                rd.RefeshFromMacro(r);
                buildingRecords.Add(rd);
            }
        }

        resourceProducingRecords.Clear();
        if(msg.ResourceProducingRecords != null){
            foreach (RecordResourceProducingMacro r in msg.ResourceProducingRecords)
            {
                RecordResourceProducing rd = new RecordResourceProducing();
                rd.RefeshFromMacro(r);
                resourceProducingRecords.Add(rd);
            }
        }

        troopProducingRecords.Clear();
        if(msg.TroopProducingRecords != null){
            foreach (RecordTroopProducingMacro r in msg.TroopProducingRecords)
            {
                RecordTroopProducing rd = new RecordTroopProducing();
                rd.RefeshFromMacro(r);
                troopProducingRecords.Add(rd);
            }
        }

        troopProducedRecords.Clear();
        if(msg.TroopProducedRecords != null){
            foreach (RecordTroopProducedMacro r in msg.TroopProducedRecords)
            {
                RecordTroopProduced rd = new RecordTroopProduced();
                rd.RefeshFromMacro(r);
                troopProducedRecords.Add(rd);
            }
        }

        troopTechnologyRecord.RefeshFromMacro(msg.TroopTechnologyRecord);
        
        sundryRecords.Clear();
        if (msg.SundryRecord != null)
        {
            foreach (RecordSundryMacro r in msg.SundryRecord)
            {
                RecordSundry rd = new RecordSundry();
                rd.RefeshFromMacro(r);
                sundryRecords.Add(rd);
            }
        }
    }
    
    public void ReadHeroDataFromNetMessage(GcRecordHeroInfo msg) 
    {

        // Updates every local hero whose HeroName equals the message hero's name; a hero not yet
        // in the list is not added.
        if(roleRecord.HeroInfoList != null){

            for (int i = 0; i < roleRecord.HeroInfoList.Count; i++)
            {
                //查询本地英雄
                if (roleRecord.HeroInfoList[i].HeroName == msg.Hero.HeroName)
                {
                    roleRecord.HeroInfoList[i].RefeshFromMacro(msg.Hero);
                }
            }
        }
    
    } 


    /// <summary>
    /// 获取资源序列化消息
    /// </summary>
    /// <param name="msg"></param>
    public void ReadResourceDataFromNetMessage(GcResourceInfo msg)
    {
        // Partial update: each incoming record refreshes the local record with the same uid.
        // Incoming records with no local match are ignored, and no records are added or removed. A
        // null array skips everything, including the UI message.
        if (msg.ResourceProducingRecords != null)
        {
            foreach (RecordResourceProducingMacro r in msg.ResourceProducingRecords)
            {
                for (int i = 0; i < resourceProducingRecords.Count; i++)
                {
                    if (resourceProducingRecords[i].uid == r.Uid)
                    {
                        resourceProducingRecords[i].RefeshFromMacro(r);
                    }
                }
            }

            // The scene reads the refreshed records before their change flags are cleared below.
            if (Level.Instance.PlayerRole != null)
                Level.Instance.PlayerRole.ReadFuncRecord(resourceProducingRecords);


            // Tells the GUI that resource info changed; this happens only when the message carried
            // records.
            MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangeResourceInfo));
            resourceProducingRecords.SetAllChildNotChanged();
        }
    }

    /// <summary>
    /// Same uid-matched partial update as ReadResourceDataFromNetMessage, applied to troop camp
    /// records, but it sends no UI message.
    /// </summary>
    public void ReadTroopDataFromNetMessage(RecordTroopProducedMacro[] TroopProducedRecords)
    {
        if (TroopProducedRecords != null)
        {
            foreach (RecordTroopProducedMacro r in TroopProducedRecords)
            {
                for (int i = 0; i < troopProducedRecords.Count; i++)
                {
                    if (troopProducedRecords[i].uid == r.Uid)
                    {
                        troopProducedRecords[i].RefeshFromMacro(r);
                    }
                }
            }

            if (Level.Instance.PlayerRole != null)
                Level.Instance.PlayerRole.ReadFuncRecord(troopProducedRecords);

            troopProducedRecords.SetAllChildNotChanged();
        }
    } 

    public CgAllInfo ToNetMessage() {
        // Each array is sized to its list's current count and filled in list order, with GetMacro
        // cast to the matching macro type.
        RecordBuildingInfoMacro[] buildingsMacro = new RecordBuildingInfoMacro[buildingRecords.Count];
        for (int i = 0; i < buildingsMacro.Length;i++ ){
            buildingsMacro[i] = (RecordBuildingInfoMacro)buildingRecords[i].GetMacro();
        }

        RecordResourceProducingMacro[] resourcesMacro = new RecordResourceProducingMacro[resourceProducingRecords.Count];
        for (int i = 0; i < resourcesMacro.Length; i++ ){
            resourcesMacro[i] = (RecordResourceProducingMacro)resourceProducingRecords[i].GetMacro();
        }

        RecordTroopProducingMacro[] troopProducingsMacro = new RecordTroopProducingMacro[troopProducingRecords.Count];
        for (int i = 0; i < troopProducingsMacro.Length;i++ ){
            troopProducingsMacro[i] = (RecordTroopProducingMacro)troopProducingRecords[i].GetMacro();
        }

        RecordTroopProducedMacro[] troopProducedsMacro = new RecordTroopProducedMacro[troopProducedRecords.Count];
        for (int i = 0; i < troopProducedsMacro.Length; i++ ){
            troopProducedsMacro[i] = (RecordTroopProducedMacro)troopProducedRecords[i].GetMacro();
        }

        RecordSundryMacro[] sundriesMacro = new RecordSundryMacro[sundryRecords.Count];
        for (int i = 0; i < sundriesMacro.Length; i++)
        {
            sundriesMacro[i] = (RecordSundryMacro)sundryRecords[i].GetMacro();
        }

        RoleRecordMacro roleRecordMacro = (RoleRecordMacro)roleRecord.GetMacro();
        // Each hero macro's Uid is overwritten with its HeroName before the message is built.
        foreach (RecordHeroInfoMacro r in roleRecordMacro.HeroInfoList) {
            r.Uid = r.HeroName; 
        }

        CgAllInfo msg = new CgAllInfo(PlayerId,
            roleRecordMacro,
            buildingsMacro, resourcesMacro, troopProducingsMacro, troopProducedsMacro,
            sundriesMacro);

        return msg;
    }

    /// <summary>
    /// Empties the five record lists and swaps in a fresh RoleRecord, so anything still holding the
    /// old roleRecord keeps the old data. The technology record, allianceTroop, level, fame and
    /// title are not reset.
    /// </summary>
    public void Clear() { 
        buildingRecords.Clear();
        resourceProducingRecords.Clear();
        troopProducingRecords.Clear();
        troopProducedRecords.Clear();
        sundryRecords.Clear();
        roleRecord = new RoleRecord();
        NickName = string.Empty;
    }

    public void DeleteData()
    {
        debug_will_delete_rms = true;
    }

    public void RefeshAll() 
    {
        if (NetMessageCenter.enableLog)
        {
            DebugLog.Log("-----------On Refesh Data-----------");
        }

        // Refreshing is skipped while the player net state reports inactive.
        if (PlayerNetStateManager.getInstance().IsInactive())
        {
            if (NetMessageCenter.enableLog)
            {
                DebugLog.Log("-----------player not inactive, ingore refesh data-----------");
            }

            return;
        }

        ExecRefeshAll();
    }

    void ExecRefeshAll()
    {
        // Casts 0 through 19 to RecordType; values that RefeshByType has no case for do nothing.
        for (int i = 0; i < 20; i++)
        {
            RefeshByType((RecordType)i);
        }
    }

    public void SetAllDataNotDirty()
    {
        // Same fixed range 0 through 19 as ExecRefeshAll; SetDataNotDirty ignores types it has no
        // case for.
        for (int i = 0; i < 20; i++)
        {
            SetDataNotDirty((RecordType)i);
        }
    }


    public void SetDataNotDirty(RecordType type)
    {
        // Clears change flags without changing data: single records by field, lists by child.
        switch (type)
        {
            case RecordType.RoleRecord:
                roleRecord.SetFieldNotChanged();
                break;
            case RecordType.RecordBuildingInfo:
                buildingRecords.SetAllChildNotChanged();
                break;
            case RecordType.RecordResourceProducing:
                resourceProducingRecords.SetAllChildNotChanged();
                break;
            case RecordType.RecordTroopProducing:
                troopProducingRecords.SetAllChildNotChanged();
                break;
            case RecordType.RecordTroopProduced:
                troopProducedRecords.SetAllChildNotChanged();
                break;
            case RecordType.RecordTroopTechnology:
                troopTechnologyRecord.SetFieldNotChanged();
                break;
            case RecordType.RecordSundry:
                sundryRecords.SetAllChildNotChanged();
                break;
        }
    }

    /// <summary>
    /// Selects which part of the role record RefeshByType fills when type is RoleRecord.
    /// </summary>
    public enum SubRefeshType
    { 
        defalut,
        roleHero,
        roleEquipment,
    }
    
    /// <summary>
    /// <list的子类型 ， 主场景中所有这个类型的 Building， 确认这个的类型的方法， 存储还是 变动 >
    /// </summary>
    static void refeshListAndCheckChange<Trcd, Tbuild> (
        MsgDataList<Trcd> rcdList, List<Tbuild> buildingList, Func<BuildingBase, bool> chekTypeOk  , bool SaveOrFunction)
        where Trcd : RecordBase, new()
        where Tbuild : BuildingBase
    {
        // Requires both lists sorted ascending by id/uid, as RefeshByType does before calling.
        // Pass one walks the scene objects that pass chekTypeOk and matches them to records,
        // updating or queuing new ones. Pass two marks records that have no scene object. Pass
        // three deletes the marked records and appends the queued ones. Example: scene ids [1,3,5]
        // and records [1,2,5]: 3 is queued as new and 2 is marked remove, so the list ends as
        // [1,5,3].
        int fromLoopId = 0;

        List<Trcd> newRcdList = new List<Trcd>();
        //遍历场景中所有building
        for (int i = 0; i < buildingList.Count; i++) {
            BuildingBase currbuilding = buildingList[i];

            if (!chekTypeOk.Invoke(currbuilding))
                continue;

            //遍历数据中所有building
            int from = fromLoopId;
            bool isFound = false;
            // Resumes where the previous object's search stopped, because both lists ascend and
            // earlier records cannot match later objects.
            for (int j = from; j < rcdList.Count; j++)
            {
                fromLoopId = j + 1;
                Trcd currRecord = rcdList[j];
                //找到数据
                if (currbuilding.id == currRecord.uid) {

                    // The true path treats the record as RecordBuildingInfo, so it is valid only
                    // when Trcd is RecordBuildingInfo. Only field flags 3 or 4 mark it modified;
                    // other field changes leave changedType as it was.
                    if (SaveOrFunction) { 
                        currbuilding.SaveToRecord(currRecord as RecordBuildingInfo);
                        if ((currRecord as RecordBuildingInfo).IsFieldChanged[3] || (currRecord as RecordBuildingInfo).IsFieldChanged[4])
                        {
                            currRecord.changedType = MsgDataChangedType.modify;
                        }
                    }
                    else {
                        // The false path writes function state instead and marks the record
                        // modified on any change.
                        currbuilding.WriteFuncRecord(currRecord);
                        if (currRecord.isChanged) {
                            currRecord.changedType = MsgDataChangedType.modify;
                        }
                        
                    }
                    isFound = true;

                    break;
                }
                else if (currRecord.uid > currbuilding.id) {
                    fromLoopId = j;
                    isFound = false;
                    break;
                }
            }

            if (!isFound)
            {

                if (SaveOrFunction)
                {
                    RecordBuildingInfo rcd = new RecordBuildingInfo();
                    currbuilding.SaveToRecord(rcd);
                    // A new record is queued rather than inserted, so the sorted record list is
                    // not shifted during the walk.
                    newRcdList.Add(rcd as Trcd);
                    UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).UseBuildingUid(rcd.uid);
                }
                else {
                    Trcd rcd = new Trcd();
                    currbuilding.WriteFuncRecord(rcd);
                    newRcdList.Add(rcd);
                    UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).UseBuildingUid(rcd.uid);
                }
                
            }

        }

        // Pass two makes the same forward walk, with the lists' roles swapped.
        fromLoopId = 0;
        //遍历记录
        for (int i = 0; i < rcdList.Count; i++) {
            int from = fromLoopId;
            bool isFound = false;
            Trcd currRecord = rcdList[i];
            //遍历building
            for (int j = from; j < buildingList.Count; j++)
            {
                fromLoopId = j + 1;
                BuildingBase currbuilding = buildingList[j];

                // Filtered-out objects still advance fromLoopId, so they are never compared
                // against later records.
                if (!chekTypeOk.Invoke(currbuilding))
                    continue;

                if (currbuilding.id == currRecord.uid)
                {
                    isFound = true;
                    break;
                }
                else if (currRecord.uid < currbuilding.id)
                {
                    fromLoopId = j;
                    isFound = false;
                    break;
                }
            }
            if (!isFound)
            {
                // Marked here and deleted afterwards, so indexes stay stable during this pass.
                currRecord.changedType = MsgDataChangedType.remove;
                DebugLog.LogError("del: " + (typeof(Trcd)).ToString() + "loopId: " + i + " isDeleted, uid: " + currRecord.uid + " name : ");
            }

        }

        // i-- repeats the same index after a deletion, because the next record shifts into it.
        // Each deleted record's uid is also released from the building uid pool.
        for (int i = 0; i < rcdList.Count; i++) {
            Trcd currRecord = rcdList[i];
            if (currRecord.changedType == MsgDataChangedType.remove) {
                rcdList.RemoveSafe(currRecord);
                UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).RemoveBuildingUid(currRecord.uid);
                i--;
            }
        }

        
        // Appended after the deletions, so new records are never checked in pass two. They sit
        // unsorted at the end until the next Compation sort.
        foreach (var item in newRcdList)
        {
            rcdList.AddSafe(item);
        }
    }

    /// <summary>
    /// <list的子类型 ， 主场景中所有这个类型的 Building， 确认这个的类型的方法， 存储还是 变动 >
    /// </summary>
    static void refeshListAndCheckChange(MsgDataList<RecordSundry> rcdList, List<SundryBase> buildingList)
    {
        // Same three-pass reconcile as the generic version, applied to sundries. It has no type
        // filter, uses the sundry uid pool, and marks a record modified on any change.
        int fromLoopId = 0;
        bool testMyself = false;

        List<RecordSundry> newRcdList = new List<RecordSundry>();
        //遍历场景中所有building
        for (int i = 0; i < buildingList.Count; i++)
        {
            SundryBase currbuilding = buildingList[i];

            //遍历数据中所有building
            int from = fromLoopId;
            bool isFound = false;
            for (int j = from; j < rcdList.Count; j++)
            {
                fromLoopId = j + 1;
                RecordSundry currRecord = rcdList[j];
                //找到数据
                if (currbuilding.id == currRecord.uid)
                {

                    currbuilding.SaveToRecord(currRecord);
                    if (currRecord.isChanged)
                    {
                        currRecord.changedType = MsgDataChangedType.modify;
                        DebugLog.Log("modify: " + (typeof(RecordSundry)).ToString() + " ,loopId: " + i + " ischanged, uid: " + currRecord.uid + " name : " + currbuilding.BuildingName);
                    }
                    isFound = true;
                    break;
                }
                else if (currRecord.uid > currbuilding.id)
                {
                    fromLoopId = j;
                    isFound = false;
                    break;
                }
            }

            if (!isFound)
            {
                //添加数据
                RecordSundry rcd = new RecordSundry();
                currbuilding.SaveToRecord(rcd);
                newRcdList.Add(rcd);
                UidTool.Instance.GetUIDInfo(UidTool.UIDType.sundry).UseBuildingUid(rcd.uid);
                // After an add, the next sundry's search starts again from the first record
                // instead of resuming.
                fromLoopId = 0;
                testMyself = true;

                DebugLog.Log("add: " + (typeof(RecordSundry)).ToString() + "loopId: " + i + " ischanged, uid: " + rcd.uid + " name : " + currbuilding.BuildingName);
            }

        }

        int deletedCount = 0;
        int beforeDel = rcdList.Count;

        fromLoopId = 0;
        //遍历记录
        for (int i = 0; i < rcdList.Count; i++)
        {
            int from = fromLoopId;
            bool isFound = false;
            RecordSundry currRecord = rcdList[i];
            //遍历building
            for (int j = from; j < buildingList.Count; j++)
            {
                fromLoopId = j + 1;
                SundryBase currbuilding = buildingList[j];

                if (currbuilding.id == currRecord.uid)
                {
                    isFound = true;
                    break;
                }
                else if (currRecord.uid < currbuilding.id)
                {
                    fromLoopId = j;
                    isFound = false;
                    break;
                }
            }
            if (!isFound)
            {
                // deletedCount counts the records marked for removal in this pass.
                currRecord.changedType = MsgDataChangedType.remove;
                DebugLog.Log("_del: " + (typeof(RecordSundry)).ToString() + "loopId: " + i + " isDeleted, uid: " + currRecord.uid + " name : ");
                deletedCount++;
            }

        }

        for (int i = 0; i < rcdList.Count; i++)
        {
            RecordSundry currRecord = rcdList[i];
            if (currRecord.changedType == MsgDataChangedType.remove)
            {
                // Each deleted sundry's uid is released from the sundry uid pool, and i-- keeps
                // the loop from skipping the shifted record.
                rcdList.RemoveSafe(currRecord);
                UidTool.Instance.GetUIDInfo(UidTool.UIDType.sundry).RemoveBuildingUid(currRecord.uid);
                i--;
            }
        }

        foreach (var item in newRcdList)
        {
            rcdList.AddSafe(item);
        }
    }

    /// <summary>
    /// 刷新对应的存档
    /// </summary>
    /// <param name="type"></param>
    public void RefeshByType(RecordType type, SubRefeshType subType = SubRefeshType.defalut)
    {
        // Does nothing until record data is prepared and a PlayerRole exists.
        if (!RecordManager.Instance().IsInitDataPrepare || Level.Instance.PlayerRole == null) {
            return;
        }

        // Also returns when the building list is null or holds one building or fewer, so such a
        // base is never refreshed here.
        if (Level.Instance.PlayerRole.BuildingList == null || Level.Instance.PlayerRole.BuildingList.Count <= 1)
        {
            return;
        }
            

        switch (type)
        {
            // role record 只需要更新 hero 和 装备信息就好
            case RecordType.RoleRecord:
                // defalut fills the whole role record; roleHero and roleEquipment fill only their
                // part.
                if (subType == SubRefeshType.defalut)
                {
                    Level.Instance.PlayerRole.FillRoleRecord(roleRecord);
                }
                else if (subType == SubRefeshType.roleHero)
                {
                    Level.Instance.PlayerRole.FillRoleHeroRecord(roleRecord);
                }
                else if (subType == SubRefeshType.roleEquipment)
                {
                    Level.Instance.PlayerRole.FillRoleEquipment(roleRecord);
                }     
                break;
            // building record
            case RecordType.RecordBuildingInfo:
                {
                    List<BuildingBase> list_buildings = Level.Instance.PlayerRole.BuildingList;
                    // Sorts the PlayerRole's own list in place by ascending id, and the records by
                    // uid, which meets the reconcile's sorted-input rule.
                    list_buildings.Sort((a, b) => { return a.id - b.id; });
                    buildingRecords.Sort(Compation);
                    
                    refeshListAndCheckChange<RecordBuildingInfo, BuildingBase>(
                        buildingRecords, list_buildings,
                        (building) => { return building.IsCreated(); },true);
                }
                break;

            case RecordType.RecordResourceProducing:
                {
                    List<BuildingBase> list_buildings = Level.Instance.PlayerRole.BuildingList;
                    list_buildings.Sort((a, b) => { return a.id - b.id; });
                    resourceProducingRecords.Sort(Compation);

                    refeshListAndCheckChange<RecordResourceProducing, BuildingBase>(
                        resourceProducingRecords, list_buildings,
                        (building) => {
                            // Only created gold mines, gold storages, main buildings, mana sources
                            // and mana storages have resource records.
                            return building.IsCreated() && (
                                building is BuildingGoldMine || building is BuildingGoldStorage ||
                                building is BuildingMain || building is BuildingManaSource || building is BuildingManaStorage); 
                        }, false);
                }
                break;

            case RecordType.RecordTroopProducing:
                {
                    List<BuildingBase> list_buildings = Level.Instance.PlayerRole.BuildingList;
                    // Uses a linear uid search instead of the sorted reconcile. Records are only
                    // updated or added here; a record whose barracks is no longer in the list
                    // stays in place.
                    foreach (BuildingBase building in list_buildings)
                    {
                        if (!building.IsCreated() || !(building is BuildingBarracks))
                            continue;

                        bool isFound = false;
                        foreach (RecordTroopProducing item in troopProducingRecords)
                        {
                            if (item.uid == building.id)
                            {
                                isFound = true;
                                //刷新操作
                                building.WriteFuncRecord(item);

                                break;
                            }
                        }

                        if (!isFound)
                        {
                            RecordTroopProducing recordTroopProducing = new RecordTroopProducing();
                            building.WriteFuncRecord(recordTroopProducing);
                            //添加操作
                            troopProducingRecords.Add(recordTroopProducing);
                        }
                    }
                }
                break;
            case RecordType.RecordTroopProduced:
                {
                    List<BuildingBase> list_buildings = Level.Instance.PlayerRole.BuildingList;
                    foreach (BuildingBase building in list_buildings)
                    {
                        // Same update-or-add pass as the barracks case, for created camp
                        // buildings.
                        if (!building.IsCreated() || !(building is BuildingCamp))
                            continue;

                        bool isFound = false;
                        foreach (RecordTroopProduced item in troopProducedRecords)
                        {
                            if (item.uid == building.id)
                            {
                                isFound = true;
                                //刷新操作
                                building.WriteFuncRecord(item);
                                break;
                            }
                        }

                        if (!isFound)
                        {
                            RecordTroopProduced recordTroopProduced = new RecordTroopProduced();
                            building.WriteFuncRecord(recordTroopProduced);
                            //添加操作
                            troopProducedRecords.Add(recordTroopProduced);
                        }
                    }
                }
                break;
            case RecordType.RecordTroopTechnology:
                {
                    // Recreated if null, so the research center always has a record to write into.
                    if (troopTechnologyRecord == null) {
                        troopTechnologyRecord = new RecordTroopTechnology();
                    }
                    //专门为技术中心创建的
                    Level.Instance.PlayerRole.ResearchCenterManager.WriteFuncRecord(troopTechnologyRecord);
                }

                break;
            case RecordType.RecordSundry:
                {
                    List<SundryBase> list_buildings = Level.Instance.PlayerRole.SundriesManager.SundryList;
                    // Sorted in place for the same reason as the building case before the sundry
                    // reconcile.
                    list_buildings.Sort((a, b) => { return a.id - b.id; });
                    sundryRecords.Sort(Compation);
                    refeshListAndCheckChange(sundryRecords, list_buildings);
                }
                break;
        }
    }

    public RecordBase GetRecordByType(RecordType type, int uid)
    {
        switch (type)
        {
            // Role and technology records are single objects, so uid is ignored for them. List
            // types return the first record with a matching uid, or null.
            case RecordType.RoleRecord:
                return roleRecord;
            case RecordType.RecordBuildingInfo:
                var s = buildingRecords.Find(map=>(map.uid == uid)); 
                return s as RecordBase;
            case RecordType.RecordResourceProducing:
                return resourceProducingRecords.Find(map => ( map.uid == uid)) as RecordBase;
            case RecordType.RecordTroopProducing:
                return troopProducingRecords.Find(map => (map.uid == uid)) as RecordBase;
            case RecordType.RecordTroopProduced:
                return troopProducedRecords.Find(map => (map.uid == uid)) as RecordBase;
            case RecordType.RecordTroopTechnology:
                return troopTechnologyRecord;
            case RecordType.RecordSundry:
                return sundryRecords.Find(map => (map.uid == uid)) as RecordBase;

            default:
                return null;
        }
    }

    /// <summary>
    /// 保存数据到RMS
    /// </summary>
    public void SaveRms() {
        // Saves the Uid and MapLocalData records to RMS; when the flag is set, DeleteData runs
        // first.
        if (debug_will_delete_rms)
        {
            DeleteData();
        }
        RMS.Instance.SaveRecord(RecordDataType.Uid);
        RMS.Instance.SaveRecord(RecordDataType.MapLocalData);
    }
    /// <summary>
    /// 存档
    /// </summary>
    public void LoadRms() {
        // Reloads only the Uid record, as the constructor does.
        RMS.Instance.LoadRecord(RecordDataType.Uid);
    }

    /// <summary>
    /// Orders records ascending by uid by subtraction; for example, uids 3 and 7 give -4, so 3
    /// sorts first.
    /// </summary>
    static int Compation<T>(T a, T b) where T : RecordBase { return a.uid - b.uid; }
    static bool CheckEqual<T>(T a, T b) where T : RecordBase { return a.uid == b.uid; }
}
