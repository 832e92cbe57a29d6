// Stand-in for the game's server (not the real server): the body of POST /rttds_gameserver/process.
// The request is XXTEA under the code's placeholder key: a 12-byte header (Int16 type, Int16 count, Int64
// client time) and count x (Int16 type, Int32 session, body), little-endian, read with the game's own
// MessageFactory and Message classes. The reply is 2 bytes, a Byte count and count x (Int16 type, Int32
// session, body), encrypted the same way. The client is the authority over its own base: its reports are
// stored as they come; the server answers from what it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using Message;
using Rudp;

public sealed partial class GameProtocol
{
    const byte MaxReplies = 255;
    const int LogCount = 20;

    /// <summary>
    /// How long a battle lasts at most: 30 s to look at the base, then 180 s of fighting
    /// (SceneAttack's StartViewTarget and StartBattle).
    /// </summary>
    const long BattleLength = 210000;

    /// <summary>
    /// The code a store channel's order check answers when the order is not paid: PanelTreasureStore goes
    /// on to the receipt check only on 1.
    /// </summary>
    const byte OrderNotPaid = 0;

    readonly PlayerStore store;
    readonly GameTables tables;
    readonly Random random = new Random();

    public GameProtocol(PlayerStore store, GameTables tables)
    {
        this.store = store;
        this.tables = tables;
    }

    static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    public byte[] Process(byte[] body)
    {
        byte[] plain = BufferBite.DebiteBuffer(body, NetMessageCenter.NetBytes);
        var replies = new List<AbstractNetMessage>();
        PlayerData player = null;
        if (plain.Length >= NetMessageCenter.MESSAGE_HEAD_LENGTH)
        {
            RudpBuffer request = new ByteRudpBuffer(RhttpConfig.LITTLE_ENDIAN, plain);
            request.ReadInt16();
            short count = request.ReadInt16();
            request.ReadInt64();
            for (int i = 0; i < count; i++)
            {
                short type = request.ReadInt16();
                int session = request.ReadInt32();
                AbstractNetMessage message;
                try
                {
                    message = MessageFactory.NewMessage(type);
                    message.Read(request);
                }
                catch (Exception)
                {
                    // Bodies carry no length, so nothing after an unreadable message can be read.
                    replies.Add(Error(GcSimpleMessageErrorCode.NotFindPlayer, type));
                    break;
                }
                // Messages batched behind a login still carry the old session id.
                player = store.FindBySession(session) ?? player;
                if (message is CgLoginByToken login)
                    player = Login(login, replies);
                else if (message is CgGetNickNameNotLogin query)
                    replies.Add(new GcGetNickNameNotLogin { NickName = store.FindByPgid(query.Pgid)?.Info.NickName ?? string.Empty });
                else if (player == null && session != 0)
                    replies.Add(new GcKickOut(type)); // the session is over: the account has logged in again elsewhere
                else if (player == null)
                    replies.Add(Error(GcSimpleMessageErrorCode.NotFindPlayer, type));
                else
                    Handle(player, message, replies);
            }
            store.Save();
        }
        return Encode(replies, player == null ? 0 : player.SessionId);
    }

    static byte[] Encode(List<AbstractNetMessage> replies, int session)
    {
        RudpBuffer buffer = RudpBuffers.DynamicBuffer(RhttpConfig.LITTLE_ENDIAN, RhttpConfig.NET_MESSAGE_BUFF_INIT_LENGTH);
        buffer.WriteInt16(0);
        int count = Math.Min(replies.Count, MaxReplies);
        buffer.WriteByte((byte)count);
        for (int i = 0; i < count; i++)
        {
            buffer.WriteInt16(replies[i].Type);
            buffer.WriteInt32(session);
            replies[i].Write(buffer);
        }
        return BufferBite.BiteBuffer(buffer.getDataBytes(), NetMessageCenter.NetBytes);
    }

    static GcSimpleMessage Error(GcSimpleMessageErrorCode code, short cgMessageId)
    {
        return new GcSimpleMessage((short)code, cgMessageId);
    }

    #region login

    PlayerData Login(CgLoginByToken login, List<AbstractNetMessage> replies)
    {
        PlayerData player = store.FindByPgid(login.PgId);
        bool newPlayer = player == null;
        if (newPlayer)
        {
            player = store.AddPlayer(login.PgId, login.Token);
            StarterBase(player, login.Name);
        }
        int session;
        do
            session = random.Next(1, int.MaxValue);
        while (store.FindBySession(session) != null);
        player.SessionId = session;
        player.Token = login.Token;
        long lastOpTime = player.LastOpTime;
        player.LastOpTime = Now;

        BattleData attack = RunningAttackOn(player);
        var result = newPlayer ? GcLoginResultEnum.newPlayer : attack != null ? GcLoginResultEnum.beAttacked : GcLoginResultEnum.ok;
        replies.Add(new GcLoginResult(true, (byte)result, player.Id, session,
            long.TryParse(player.Pgid, out long pgid) && store.IsBound(pgid), lastOpTime, Now));
        if (attack != null)
        {
            // PlayerNetStateManager.OnBeAttacked shows the negated value as the seconds to wait.
            replies.Add(new GcPlayerBeAttacked { BattleTime = -(int)((attack.Time + BattleLength - Now) / 1000) });
            return player;
        }
        replies.Add(AllInfo(player));
        replies.Add(new GcAllQuestList { QuestList = player.Quests });
        replies.Add(new GcAllActivityQuestList { QuestList = player.ActivityQuests });
        replies.Add(new GcTitleInfo(player.Title, player.Titles));
        replies.Add(new GcAllBuffList { BuffArray = Buffs(player) });
        player.Vip.RemainingTime = Math.Max(0, player.VipEndTime - Now);
        replies.Add(player.Vip);
        NoticesAtLogin(player, replies);
        ClanAtLogin(player, replies);
        // All that waits comes as Gc206 (kept until home shows it, SceneBuilding.CheckPopupViews): a Gc167 here
        // would open the view before the base is built.
        if (player.PendingEquipment.Length > 0)
            replies.Add(new GcGetEquipment { UntreatedEquipment = player.PendingEquipment });
        return player;
    }

    /// <summary>
    /// A new player's base as SceneBuilding.CreateDefaultBuilding lays it out: main building, worker
    /// shack, gold mine, mana storage and alliance centre at level 1, the main building's storage full,
    /// two equipment slots (CreateDefaultBuilding's InvetoryManager.CurrentSlot) and the active quests.
    /// Beside them a research centre at level 1: the store does not sell one (PanelBuildingStore.OnBuild)
    /// and no event builds one, so it comes with the base.
    /// </summary>
    void StarterBase(PlayerData player, string name)
    {
        var buildings = new List<RecordBuildingInfoMacro>();
        foreach (var (type, x, z) in new (byte, float, float)[] { (1, 2, 2), (21, -4, -12), (4, 18, -2), (7, 18, 10), (3, -46, 46), (2, -14, 0) })
            buildings.Add(new RecordBuildingInfoMacro(buildings.Count + 1, type, 1, x, z, tables.HitPoints(type), 0, 0));
        tables.StartingResources(out int gold, out int mana);
        player.Info = new GcAllInfo
        {
            NickName = name,
            RoleRecord = new RoleRecordMacro
            {
                Uid = (int)player.Id,
                PlayerLevel = 1,
                MaxEquipmentCount = 2,
                HeroInfoList = new RecordHeroInfoMacro[0],
                EquipmentInfoList = new RecordEquipmentInfoMacro[0],
                StageLevelInfoList = new RecordStageLevelInfoMacro[0],
            },
            BuildingRecords = buildings.ToArray(),
            BuildingMaxUid = buildings.Count,
            ResourceProducingRecords = new[] { new RecordResourceProducingMacro(1, Now / 1000, gold, mana) },
            TroopProducingRecords = new RecordTroopProducingMacro[0],
            TroopProducedRecords = new RecordTroopProducedMacro[0],
            TroopTechnologyRecord = new RecordTroopTechnologyMacro { UpgradingTroopType = -1, TroopInfoList = new RecordTroopInfoMacro[0] },
            SundryRecord = new RecordSundryMacro[0],
            AllianceTroop = new AllianceTroopMacro[0],
            CurrentEvent = new EventMacro(),
            AchievementRecords = new AchievementMacro[0],
            AchievementData = new AchievementDataMacro(),
        };
        player.Quests = tables.StartingQuests();
        // A new player holds the newcomer title (row 1 of the title table) to pick in the title view.
        player.Titles = new[] { 1 };
    }

    GcAllInfo AllInfo(PlayerData player)
    {
        GcAllInfo info = player.Info;
        info.ShieldLeftTime = SecondsLeft(player.ShieldEndTime);
        info.ShieldBuyCdLeftTime = SecondsLeft(player.ShieldCdEndTime);
        // Work whose time ran out while the home base was not running (a battle, an idle quit) is finished here: the
        // client finishes (Cg149) only what it sees run out, and takes a building whose time is over as it comes.
        foreach (RecordBuildingInfoMacro building in info.BuildingRecords.Where(b => b.UpgradeEndTime != 0 && b.UpgradeEndTime <= Now / 1000))
            FinishUpgrade(info.RoleRecord, building);
        info.BuildingMaxUid = Math.Max(info.BuildingMaxUid, info.BuildingRecords.Select(b => b.Uid).DefaultIfEmpty(0).Max());
        info.SundryMaxUid = Math.Max(info.SundryMaxUid, info.SundryRecord.Select(s => s.Uid).DefaultIfEmpty(0).Max());
        return info;
    }

    static int SecondsLeft(long endTime)
    {
        return (int)Math.Max(0, (endTime - Now) / 1000);
    }

    #endregion

    void Handle(PlayerData player, AbstractNetMessage message, List<AbstractNetMessage> replies)
    {
        GcAllInfo info = player.Info;
        RoleRecordMacro role = info.RoleRecord;
        player.LastOpTime = Now;
        if (HandleClan(player, message, replies))
            return;
        switch (message)
        {
            case CgRequestAllInfo _:
                replies.Add(AllInfo(player));
                break;
            case CgAllInfo m:
                role = m.RoleRecord ?? role;
                info.RoleRecord = role;
                info.BuildingRecords = m.BuildingRecords ?? info.BuildingRecords;
                info.ResourceProducingRecords = m.ResourceProducingRecords ?? info.ResourceProducingRecords;
                info.TroopProducingRecords = m.TroopProducingRecords ?? info.TroopProducingRecords;
                info.TroopProducedRecords = m.TroopProducedRecords ?? info.TroopProducedRecords;
                info.SundryRecord = m.SundryRecord ?? info.SundryRecord;
                break;
            case CgRecordSundryInfo m:
                info.SundryRecord = m.SundryRecord ?? new RecordSundryMacro[0];
                break;
            case CgRecordSundry m:
                info.SundryRecord = Change(info.SundryRecord, m.ChangeType, m.RecordSundry, s => s.Uid);
                break;
            case CgRecordHeroInfo m:
                // A hero is known by its name.
                role.HeroInfoList = Change(role.HeroInfoList, m.ChangeType, m.RecordHeroInfo, h => h.HeroName);
                break;
            case CgRecordEquipmentInfo m:
                role.EquipmentInfoList = Change(role.EquipmentInfoList, m.ChangeType, m.RecordEquipmentInfo, e => e.EquipId);
                break;
            case CgRoleRecordEquipmentList m:
                role.EquipmentInfoList = m.EquipmentInfoList ?? new RecordEquipmentInfoMacro[0];
                break;
            case CgRecordStageLevelInfo m:
                role.StageLevelInfoList = Change(role.StageLevelInfoList, m.ChangeType, m.RecordStageLevelInfo, s => s.Uid);
                break;
            case CgRecordResourceProducing m:
                info.ResourceProducingRecords = Change(info.ResourceProducingRecords, m.ChangeType, m.RecordResourceProducing, r => r.Uid);
                break;
            case CgChangeActiveHero m:
                role.CurrentActiveHeroName = m.CurrentActiveHeroName;
                break;
            case CgMoveBuilding m:
                foreach (MoveBuildingMacro move in m.MoveBuilding ?? new MoveBuildingMacro[0])
                {
                    RecordBuildingInfoMacro building = info.BuildingRecords.FirstOrDefault(b => b.Uid == move.Uid);
                    if (building != null)
                    {
                        building.Position_x = move.Position_x;
                        building.Position_z = move.Position_z;
                    }
                }
                break;
            case CgCreateBuilding m:
                info.BuildingRecords = Change(info.BuildingRecords, (byte)MsgDataChangedType.add, m.BuildingRecord, b => b.Uid);
                break;
            case CgRemoveBuilding m:
                info.BuildingRecords = info.BuildingRecords.Where(b => b.Uid != m.Uid).ToArray();
                info.ResourceProducingRecords = info.ResourceProducingRecords.Where(r => r.Uid != m.Uid).ToArray();
                break;
            case CgStartUpgradeBuilding m:
                Building(info, m.Uid, b => { b.UpgradeStartTime = m.UpgradeStartTime; b.UpgradeEndTime = m.UpgradeEndTime; });
                break;
            case CgCancelUpgradeBuilding m:
                // A construction (level 0) that is cancelled leaves no building.
                info.BuildingRecords = info.BuildingRecords.Where(b => b.Uid != m.Uid || b.Level > 0).ToArray();
                Building(info, m.Uid, b => { b.UpgradeStartTime = 0; b.UpgradeEndTime = 0; });
                break;
            case CgBuildOrUpgradeFinish m:
                Building(info, m.Uid, b => FinishUpgrade(role, b));
                SpendCrystals(role, m.CrystalCosted);
                replies.Add(new GcNoticePlayerExp(new PlayerSelfInfoMacro(role.PlayerExp, role.PlayerLevel)));
                break;
            case CgCrystalCost m:
                SpendCrystals(role, m.CostCount);
                break;
            case CgModifyTrain m:
                info.TroopProducingRecords = m.TroopProducingRecords ?? info.TroopProducingRecords;
                break;
            case CgFinishTrain m:
                info.TroopProducingRecords = m.TroopProducingRecords ?? info.TroopProducingRecords;
                // Only the camps the scene holds are listed (none while the attack scene is being built): the others
                // keep their troops.
                foreach (RecordTroopProducedMacro camp in m.TroopProducedRecords ?? new RecordTroopProducedMacro[0])
                    info.TroopProducedRecords = Change(info.TroopProducedRecords, (byte)MsgDataChangedType.modify, camp, c => c.Uid);
                SpendCrystals(role, m.CrystalCosted);
                break;
            case CgStartReseach m:
                info.TroopTechnologyRecord.UpgradingTroopType = m.UpgradingTroopType;
                info.TroopTechnologyRecord.LeftTime = m.LeftTime;
                info.TroopTechnologyRecord.LastCheckedTime = m.LastCheckedTime;
                break;
            case CgCancelReseach _:
                info.TroopTechnologyRecord.UpgradingTroopType = -1;
                info.TroopTechnologyRecord.LeftTime = 0;
                break;
            case CgFinishReseach m:
                FinishResearch(info.TroopTechnologyRecord, m.UpgradingTroopType);
                SpendCrystals(role, m.CrystalCosted);
                break;
            case CgPlayerEventRecord m:
                // The client keeps no rename count (it only reads it at login): the stored one stays.
                if (m.CurrentEvent != null)
                    m.CurrentEvent.RenameCount = info.CurrentEvent.RenameCount;
                info.CurrentEvent = m.CurrentEvent ?? info.CurrentEvent;
                break;
            case CgSkipTutorial _:
                // -1 is the "all events finished" mark EventManage.LoadEventData reads; 1 tells it this is no first play,
                // as the client's own save sends both.
                info.CurrentEvent.FinishEvent = -1;
                info.CurrentEvent.FristPlayGame = 1;
                break;
            case CgChangeNickName m:
                info.NickName = m.NickName;
                info.CurrentEvent.RenameCount++;
                break;
            case CgAchievementData m:
                info.AchievementData = m.AchievementData ?? info.AchievementData;
                // The counts the achievements checked, kept in their records for the rows of the next login.
                foreach (KeyValuePair<int, int> num in m.CompleteNumMap ?? new Dictionary<int, int>())
                    AchievementRecord(info, num.Key).CompleteNum = num.Value;
                break;
            case CgAchievementChange m:
                if (Achievement(info, m.Uid, m.ChangeType))
                {
                    role.Crystal += tables.AchievementReward(m.Uid, AutoGenerate.Type.RewardType.Crystal);
                    AddPlayerExp(role, tables.AchievementReward(m.Uid, AutoGenerate.Type.RewardType.Exp));
                    replies.Add(new GcNoticePlayerExp(new PlayerSelfInfoMacro(role.PlayerExp, role.PlayerLevel)));
                }
                break;
            case CgHeroAddExpCost m:
                // Bought experience: the client reports the amount (the hero's level comes with its record).
                SpendCrystals(role, tables.ExperienceCost(m.AddExp));
                break;
            case CgRolemaxEquipmentCount _:
                // The client reports only the new slot; the price is the server's to take.
                role.MaxEquipmentCount++;
                SpendCrystals(role, tables.BagExpansionCost(role.MaxEquipmentCount));
                break;
            case CgUntreatedEquipment m:
                role.UntreatedEquipment = m.RecordEquipmentInfo;
                break;
            case CgDeleteUntreatedEquipment _:
            case CgSellEquipment _:
                role.UntreatedEquipment = null;
                break;
            case CgCreateEquipByName m:
                // The client takes the kind of the equipment from its table by name, its bonuses from the
                // properties; a name the table lacks makes nothing. Whatever the reason (tutorial, stage,
                // gamble), the piece waits as won in an attack, where the end report, the gamble view and the
                // home look for it.
                WaitingEquipment(player, m.EquipName, replies);
                break;
            case CgDealWithNewEquipment m:
                DealWithNewEquipment(player, m.EquipId, (InventoryManager.PendingEquipmentOperation)m.OperationType, replies);
                break;
            case CgDealWithEquipmentInBag m:
                bool inBag = role.EquipmentInfoList.Any(e => e.EquipId == m.EquipId);
                role.EquipmentInfoList = role.EquipmentInfoList.Where(e => e.EquipId != m.EquipId).ToArray();
                replies.Add(new GcDeleteEquipmentInBag { Result = inBag });
                break;
            case CgGetEquipment _:
                replies.Add(new GcGetEquipment { UntreatedEquipment = player.PendingEquipment });
                break;
            case CgBindUserPassword m:
                bool bound = long.TryParse(m.PgId, out long bindPgid) && store.Bind(m.User, m.Password, bindPgid);
                replies.Add(new GcBindUserPassword { Result = bound, Errorcode = bound ? string.Empty : EnumPlatformError.SIGNUP_ACCOUNT_ALREADY_EXISTS.ToString() });
                break;
            case CgBindOldUserPassword m:
                EnumPlatformError checkedLogin = store.Login(m.User, m.Password, out long _);
                replies.Add(new GcBindOldUserPassword { Result = checkedLogin == EnumPlatformError.NOERROR, Errorcode = checkedLogin == EnumPlatformError.NOERROR ? string.Empty : checkedLogin.ToString() });
                break;
            case CgClearClanTroop _:
                info.AllianceTroop = new AllianceTroopMacro[0];
                break;
            case CgRemoveRecordData _:
                StarterBase(player, info.NickName);
                break;
            case CgBuyShield m:
                BuyShield(player, m.ShieldId, replies);
                break;
            case CgCancelShield _:
                player.ShieldEndTime = 0;
                replies.Add(new GcShiledUpdate { ShieldLeftTime = 0, ShieldBuyCdLeftTime = SecondsLeft(player.ShieldCdEndTime) });
                break;
            case CgSetCurrentTitle m:
                bool owned = m.TitleId == 0 || player.Titles.Contains(m.TitleId);
                if (owned)
                    player.Title = m.TitleId;
                replies.Add(new GcSetCurrentTitleResult { Result = owned, CurrentTitle = player.Title });
                break;
            case CgUpdateQuest m:
                foreach (QuestMacro quest in m.QuestList ?? new QuestMacro[0])
                    player.Quests = Change(player.Quests, (byte)MsgDataChangedType.modify, quest, q => q.QuestId);
                break;
            case CgClaimQuest m:
                ClaimQuest(player, m.QuestId, replies);
                break;
            case CgUpdateActivityQuest m:
                player.ActivityQuests = Change(player.ActivityQuests, (byte)MsgDataChangedType.modify, m.Quest, q => q.InstId);
                break;
            case CgClaimActivityQuest m:
                ActivityQuestMacro activity = player.ActivityQuests.FirstOrDefault(q => q.InstId == m.InstId);
                bool claimable = activity != null && activity.CanClaim;
                if (claimable)
                    player.ActivityQuests = player.ActivityQuests.Where(q => q.InstId != m.InstId).ToArray();
                replies.Add(new GcClaimActivityQuestResult { InstId = m.InstId, Succ = claimable, ErrorCode = claimable ? 0 : 1 });
                break;
            case CgClaimContinuousLogin _:
                ClaimLoginBonus(player, replies);
                break;
            case CgMarkNoticeRead m:
                player.ReadNotices = MarkRead(player.ReadNotices, m.ReadArray);
                break;
            case CgMarkActivityNoticeRead m:
                player.ReadActivities = MarkRead(player.ReadActivities, m.ReadArray);
                break;
            case CgClaimActivityBonus m:
                ClaimActivityBonus(player, m.Id, replies);
                break;
            case CgClaimSpecialActivity1 _:
                ClaimSpecialActivity(player, replies);
                break;
            case CgGetPlayerRankings _:
                replies.Add(PlayerRankings(player));
                break;
            case CgGetActivityPlayerRankings _:
                replies.Add(new GcActivityPlayerRankings { Rankings = new ActivityPlayerRankingsMacro[0] });
                break;
            case CgMarchAttackTargetById m:
                // Each search is paid (BattleLogManager charges it as the answer comes, found or not); the attack
                // scene saves nothing, so a search from there is kept only here.
                TakeResources(info, tables.SearchCost(MainLevel(info)), 0, true);
                replies.Add(AttackTarget(player, Opponent(player)));
                break;
            case CgMarchAttackTargetByName m:
                replies.Add(AttackTarget(player, store.Players.FirstOrDefault(p => p != player && p.Info.NickName == m.PlayerName)));
                break;
            case CgAttackAppointTarget m:
                replies.Add(AttackTarget(player, m.DefenceId == player.Id ? null : store.Find(m.DefenceId)));
                break;
            case CgRevenge m:
                Revenge(player, m, replies);
                break;
            case CgReportBattle m:
                ReportBattle(player, m, replies);
                replies.Add(new GcReportBattleSuc());
                break;
            case CgBattleOpInfo m:
                BattleData played = store.FindBattle(m.BattleId);
                if (played != null && played.AttackerId == player.Id)
                    played.OpData = m.OpData;
                replies.Add(new GcReportBattleSuc());
                break;
            case CgRequestBattleLogs _:
                replies.Add(BattleLogs(player));
                break;
            case CgBattleLogReadStatus m:
                foreach (short id in m.ReadedBattleLogList ?? new short[0])
                {
                    BattleData read = store.FindBattle(id);
                    if (read != null && read.DefenderId == player.Id)
                        read.IsRead = true;
                }
                break;
            case CgGetBattleReplay m:
                BattleData replay = store.FindBattle((short)m.Uid);
                if (replay == null || replay.OpData == null)
                    replies.Add(Error(GcSimpleMessageErrorCode.NotFindBattle, message.Type));
                else
                    replies.Add(new GcBattleReplay(m.Uid, replay.OpData));
                break;
            case CgGetPlayerDetails m:
                PlayerData other = store.Find(m.PlayerId);
                if (other == null)
                    replies.Add(Error(GcSimpleMessageErrorCode.NotFindPlayer, message.Type));
                else
                    replies.Add(PlayerDetails(other));
                break;
            case CgCheckIap m:
                replies.Add(new GcCheckIapResult { Result = false, StoreType = m.StoreType, ErrorCode = 1, Timestamp = m.Timestamp });
                break;
            case CgFakeCheckIap _:
                replies.Add(new GcCheckIapResult { Result = false, ErrorCode = 1 });
                break;
            case CgCancelBattle m:
                BattleData cancelled = store.FindBattle(m.BattleId);
                if (cancelled != null && cancelled.AttackerId == player.Id)
                    cancelled.Cancelled = true;
                break;
            case CgConsoleGameBattle m:
                // The end of a stage: the troops used leave the camps (the attack scene saves nothing).
                TakeTroops(info, m.DropedTroopInfoList);
                KeepHero(role, m.DropedHeroInfo);
                // A victory's player experience as the client counts it (AttackViewInterface): 2 at 100 %, else 1.
                if (m.Victory)
                    AddPlayerExp(role, m.DamagePercentage == 100 ? 2 : 1);
                replies.Add(new GcNoticePlayerExp(new PlayerSelfInfoMacro(role.PlayerExp, role.PlayerLevel)));
                break;
            case CgHeartbeat _:
            case CgPlayerQuit _:
            case CgCommonFiledChangedInt _:
            case CgCommonFiledChangedShort _:
            case CgCommonFiledChangedByte _:
            case CgCommonFiledChangedIntArray _:
            case CgNineOneCancelIap _:
            case CgLaohuCancelIap _:
            case CgQihooCancelIap _:
            case CgXiaomiCancelIap _:
            case CgNearMeCancelIap _:
            case CgMmCancelIap _:
                // Reports with nothing kept beyond the records above, and cancelled store orders.
                break;
            default:
                replies.Add(UnpaidOrder(message) ?? Error(GcSimpleMessageErrorCode.NotFindPlayer, message.Type));
                break;
        }
    }

    /// <summary>
    /// The answer to a store channel's order check: never paid.
    /// </summary>
    static AbstractNetMessage UnpaidOrder(AbstractNetMessage check) => check switch
    {
        CgPPCheckIap _ => new GcPPCheckIapResult { ErrorCode = OrderNotPaid },
        CgUcAndroidCheckIap _ => new GcUcAndroidCheckIapResult { ErrorCode = OrderNotPaid },
        CgNineOneCheckIap _ => new GcNineOneCheckIapResult { ErrorCode = OrderNotPaid },
        CgTbtCheckIap _ => new GcTbtCheckIapResult { ErrorCode = OrderNotPaid },
        CgLaohuCheckIap _ => new GcLaohuCheckIapResult { ErrorCode = OrderNotPaid },
        CgQihooCheckIap _ => new GcQihooCheckIapResult { ErrorCode = OrderNotPaid },
        CgXiaomiCheckIap _ => new GcXiaomiCheckIapResult { ErrorCode = OrderNotPaid },
        CgNearMeCheckIap _ => new GcNearMeCheckIapResult { ErrorCode = OrderNotPaid },
        CgMmCheckIap _ => new GcMmCheckIapResult { ErrorCode = OrderNotPaid },
        _ => null,
    };

    #region records

    /// <summary>
    /// Applies one record change (MsgDataChangedType add, modify or remove) to a record array by key.
    /// </summary>
    static T[] Change<T>(T[] records, byte changeType, T record, Func<T, int> key) where T : class
    {
        return Change(records, changeType, record, r => (long)key(r));
    }

    static T[] Change<T>(T[] records, byte changeType, T record, Func<T, long> key) where T : class
    {
        List<T> list = records == null ? new List<T>() : records.ToList();
        if (record == null)
            return list.ToArray();
        int index = list.FindIndex(r => key(r) == key(record));
        if (changeType == (byte)MsgDataChangedType.remove)
        {
            if (index >= 0)
                list.RemoveAt(index);
        }
        else if (index >= 0)
        {
            list[index] = record;
        }
        else
        {
            list.Add(record);
        }
        return list.ToArray();
    }

    static void Building(GcAllInfo info, int uid, Action<RecordBuildingInfoMacro> change)
    {
        RecordBuildingInfoMacro building = info.BuildingRecords.FirstOrDefault(b => b.Uid == uid);
        if (building != null)
            change(building);
    }

    void FinishUpgrade(RoleRecordMacro role, RecordBuildingInfoMacro building)
    {
        building.Level++;
        building.UpgradeStartTime = 0;
        building.UpgradeEndTime = 0;
        AddPlayerExp(role, tables.BuildingExp(building.BuildingType, building.Level));
    }

    /// <summary>
    /// Adds player experience as the client's Role.PlayerExp does: each level's row takes its experience and raises
    /// the level, up to the last row.
    /// </summary>
    void AddPlayerExp(RoleRecordMacro role, int exp)
    {
        role.PlayerExp += exp;
        for (int? next; (next = tables.PlayerLevelExp(role.PlayerLevel)) != null && role.PlayerExp >= next; role.PlayerLevel++)
            role.PlayerExp -= next.Value;
    }

    /// <summary>
    /// The hero's figures after a battle as the report carries them (level and experience after its level-ups, plus
    /// the bonus experience, life, skills) on the stored hero of that name.
    /// </summary>
    static void KeepHero(RoleRecordMacro role, DropedHeroInfoMacro report, int bonusExp = 0)
    {
        RecordHeroInfoMacro hero = report == null ? null : role.HeroInfoList.FirstOrDefault(h => h.HeroName == report.Type);
        if (hero == null)
            return;
        hero.Level = report.Level;
        hero.CurrentExp = report.Exp + bonusExp;
        hero.Life = report.Life;
        hero.SkillCollDownTimer0 = report.SkillCollDownTimer0;
        hero.SkillCollDownTimer1 = report.SkillCollDownTimer1;
        hero.SkillCount0 = report.SkillCount0;
        hero.SkillCount1 = report.SkillCount1;
        hero.StartCureTime = report.StartCureTime;
    }

    /// <summary>
    /// The player's buffs (the VIP level's), the loot and hero experience bonuses less the day's uses.
    /// </summary>
    BuffMacro[] Buffs(PlayerData player)
    {
        BuffMacro[] buffs = tables.VipBuffs(player.Vip.Level);
        foreach (BuffMacro buff in buffs)
        {
            int uses = buff.BuffType == (int)AutoGenerate.Type.BufType.LootAmountEnhance ? player.LootBonusUses
                : buff.BuffType == (int)AutoGenerate.Type.BufType.HeroPvpExpEnhance ? player.HeroBonusUses : 0;
            foreach (BuffEffectorMacro effect in buff.EffectorArray)
                effect.RemainCount = Math.Max(0, effect.RemainCount - (player.LootBonusDate == Today ? uses : 0));
        }
        return buffs;
    }

    /// <summary>
    /// What the player's buff of that type adds to a value, as the client's GameBuff counts it (0 without the buff).
    /// </summary>
    float BuffBonus(PlayerData player, AutoGenerate.Type.BufType type, float value)
    {
        BuffMacro buff = Buffs(player).FirstOrDefault(b => b.BuffType == (int)type);
        return buff == null ? 0 : new GameBuff(buff).GetTotalEffectValue(value);
    }

    static void SpendCrystals(RoleRecordMacro role, int count)
    {
        role.Crystal = Math.Max(0, role.Crystal - Math.Max(0, count));
    }

    static void FinishResearch(RecordTroopTechnologyMacro technology, int troopType)
    {
        List<RecordTroopInfoMacro> troops = (technology.TroopInfoList ?? new RecordTroopInfoMacro[0]).ToList();
        RecordTroopInfoMacro troop = troops.FirstOrDefault(t => t.TroopType == troopType);
        if (troop == null)
            troops.Add(new RecordTroopInfoMacro { Uid = troopType, TroopType = (byte)troopType, TroopLevel = 2 });
        else
            troop.TroopLevel++;
        technology.TroopInfoList = troops.ToArray();
        technology.UpgradingTroopType = -1;
        technology.LeftTime = 0;
    }

    /// <summary>
    /// Marks an achievement unlocked or claimed; true for a first claim of an unlocked one, whose crystals and
    /// experience the server adds (the client reports neither gain). A claim of one not unlocked is refused.
    /// </summary>
    static bool Achievement(GcAllInfo info, int uid, byte changeType)
    {
        AchievementMacro achievement = AchievementRecord(info, uid);
        // CgAchievementChange.ChangeType: 1 unlocked, 2 claimed.
        bool firstClaim = changeType == 2 && achievement.Unlocked && !achievement.Claimed;
        if (changeType == 1)
            achievement.Unlocked = true;
        else if (firstClaim)
            achievement.Claimed = true;
        return firstClaim;
    }

    static AchievementMacro AchievementRecord(GcAllInfo info, int uid)
    {
        AchievementMacro achievement = info.AchievementRecords.FirstOrDefault(a => a.Uid == uid);
        if (achievement == null)
        {
            achievement = new AchievementMacro { Uid = uid };
            info.AchievementRecords = info.AchievementRecords.Concat(new[] { achievement }).ToArray();
        }
        return achievement;
    }

    void BuyShield(PlayerData player, int shieldId, List<AbstractNetMessage> replies)
    {
        RoleRecordMacro role = player.Info.RoleRecord;
        bool bought = tables.Shield(shieldId, out int cost, out float hours, out float coolDownHours)
            && player.ShieldCdEndTime <= Now && role.Crystal >= cost;
        if (bought)
        {
            SpendCrystals(role, cost);
            player.ShieldEndTime = Math.Max(player.ShieldEndTime, Now) + (long)(hours * 3600000);
            player.ShieldCdEndTime = Now + (long)(coolDownHours * 3600000);
        }
        replies.Add(new GcBuyShieldResult(bought, SecondsLeft(player.ShieldEndTime), SecondsLeft(player.ShieldCdEndTime)));
        // The store panel only takes the crystals off; the shield's timers reach the client as a shield update.
        if (bought)
            replies.Add(new GcShiledUpdate { ShieldLeftTime = SecondsLeft(player.ShieldEndTime), ShieldBuyCdLeftTime = SecondsLeft(player.ShieldCdEndTime) });
    }

    /// <summary>
    /// A new piece of that name waiting as won in an attack (where the end report, the gamble view and the home look
    /// for it), sent to the client; a name the table lacks makes nothing.
    /// </summary>
    void WaitingEquipment(PlayerData player, int equipName, List<AbstractNetMessage> replies)
    {
        EquipmentPropertyMacro[] properties = tables.EquipmentProperties(equipName);
        if (properties == null)
            return;
        var created = new UntreatedEquipMacro((int)InventoryManager.InventorySourceType.Attack, new RecordEquipmentInfoMacro(NextEquipId(player), equipName, properties));
        player.PendingEquipment = player.PendingEquipment.Concat(new[] { created }).ToArray();
        replies.Add(new GcUpdateUntreatedEquipmentByType((byte)created.EquipGetType, new[] { created }));
    }

    static int NextEquipId(PlayerData player)
    {
        return player.PendingEquipment.Select(e => e.Equip.EquipId)
            .Concat(player.Info.RoleRecord.EquipmentInfoList.Select(e => e.EquipId))
            .DefaultIfEmpty(0).Max() + 1;
    }

    /// <summary>
    /// A pending piece of equipment sold or put in the bag (if the bag has room); the bag gets it by
    /// Gc171, as the client adds nothing itself.
    /// </summary>
    static void DealWithNewEquipment(PlayerData player, int equipId, InventoryManager.PendingEquipmentOperation operation, List<AbstractNetMessage> replies)
    {
        RoleRecordMacro role = player.Info.RoleRecord;
        UntreatedEquipMacro pending = player.PendingEquipment.FirstOrDefault(e => e.Equip.EquipId == equipId);
        InventoryManager.DealWithPendingEquipmentResult result = InventoryManager.DealWithPendingEquipmentResult.Success;
        if (pending == null)
            result = InventoryManager.DealWithPendingEquipmentResult.IdNotExist;
        else if (operation == InventoryManager.PendingEquipmentOperation.PutToBag && role.EquipmentInfoList.Length >= role.MaxEquipmentCount)
            result = InventoryManager.DealWithPendingEquipmentResult.BagFull;
        replies.Add(new GcDealWithNewEquipmentResult { Error = (byte)result });
        if (result != InventoryManager.DealWithPendingEquipmentResult.Success)
            return;
        player.PendingEquipment = player.PendingEquipment.Where(e => e != pending).ToArray();
        if (operation == InventoryManager.PendingEquipmentOperation.PutToBag)
        {
            role.EquipmentInfoList = role.EquipmentInfoList.Concat(new[] { pending.Equip }).ToArray();
            replies.Add(new GcUpdateEquipmentInBag(new[] { pending.Equip }));
        }
    }

    void ClaimQuest(PlayerData player, int questId, List<AbstractNetMessage> replies)
    {
        QuestMacro quest = player.Quests.FirstOrDefault(q => q.QuestId == questId);
        bool claimable = quest != null && quest.CanClaim && !player.ClaimedQuests.Contains(questId);
        replies.Add(new GcClaimQuestResult { QuestId = questId, Succ = claimable, ErrorCode = claimable ? 0 : 1 });
        if (!claimable)
            return;
        player.ClaimedQuests = player.ClaimedQuests.Append(questId).ToArray();
        QuestMacro[] next = tables.NextQuests(questId)
            .Where(n => player.Quests.All(q => q.QuestId != n.QuestId) && !player.ClaimedQuests.Contains(n.QuestId)).ToArray();
        player.Quests = player.Quests.Where(q => q.QuestId != questId).Concat(next).ToArray();
        replies.Add(new GcQuestUpdatedList { AddedOrUpdatedList = next, RemovedList = new[] { questId } });
        PayCrystals(player, tables.QuestCrystals(questId), replies);
        tables.QuestResources(questId, out int gold, out int mana);
        replies.Add(new GcResourceInfo { ResourceProducingRecords = Store(player.Info, gold, mana) });
        replies.Add(new GcTroopInfo(tables.QuestTroops(questId).SelectMany(t => House(player.Info, t.type, t.count)).Distinct().ToArray()));
    }

    /// <summary>
    /// Houses troops in the built camps that have room (what does not fit is lost, as the client's claim check
    /// keeps it from happening); returns the camps' records that changed.
    /// </summary>
    RecordTroopProducedMacro[] House(GcAllInfo info, int troopType, int count)
    {
        var changed = new List<RecordTroopProducedMacro>();
        int space = tables.HousingSpace(troopType);
        foreach (RecordBuildingInfoMacro camp in info.BuildingRecords.Where(b => b.BuildingType == (byte)AutoGenerate.Type.BuildingType.Camp && b.Level > 0))
        {
            RecordTroopProducedMacro housed = info.TroopProducedRecords.FirstOrDefault(r => r.Uid == camp.Uid);
            if (housed == null)
            {
                housed = new RecordTroopProducedMacro(camp.Uid, new RecordIntValueMacro[0], new RecordIntValueMacro[0]);
                info.TroopProducedRecords = info.TroopProducedRecords.Append(housed).ToArray();
            }
            int used = housed.TroopTypeList.Zip(housed.TroopNumList, (type, num) => tables.HousingSpace(type.Value) * num.Value).Sum();
            int fit = Math.Min(count, (tables.CampCapacity(camp.Level) - used) / space);
            if (fit <= 0)
                continue;
            int index = Array.FindIndex(housed.TroopTypeList, t => t.Value == troopType);
            if (index < 0)
            {
                housed.TroopTypeList = housed.TroopTypeList.Append(new RecordIntValueMacro(troopType)).ToArray();
                housed.TroopNumList = housed.TroopNumList.Append(new RecordIntValueMacro(fit)).ToArray();
            }
            else
                housed.TroopNumList[index].Value += fit;
            count -= fit;
            changed.Add(housed);
        }
        return changed.ToArray();
    }

    /// <summary>
    /// Puts gold and mana into the main building and the storages, each up to what it holds (what does not fit is
    /// lost, as the client's claim check keeps it from happening); returns the records that changed.
    /// </summary>
    RecordResourceProducingMacro[] Store(GcAllInfo info, float gold, float mana)
    {
        var changed = new List<RecordResourceProducingMacro>();
        foreach (RecordBuildingInfoMacro building in info.BuildingRecords)
        {
            tables.StorageCapacity(building.BuildingType, building.Level, out int goldCapacity, out int manaCapacity);
            RecordResourceProducingMacro stored = info.ResourceProducingRecords.FirstOrDefault(r => r.Uid == building.Uid);
            // A storage built since the client's last flush has no record yet, but the client counts it already.
            if (stored == null && goldCapacity + manaCapacity > 0)
                info.ResourceProducingRecords = info.ResourceProducingRecords.Append(stored = new RecordResourceProducingMacro(building.Uid, 0, 0, 0)).ToArray();
            if (stored == null || (gold <= 0 || goldCapacity <= stored.Gold) && (mana <= 0 || manaCapacity <= stored.Energy))
                continue;
            float addGold = Math.Min(gold, Math.Max(0, goldCapacity - stored.Gold)), addMana = Math.Min(mana, Math.Max(0, manaCapacity - stored.Energy));
            stored.Gold += addGold;
            stored.Energy += addMana;
            gold -= addGold;
            mana -= addMana;
            changed.Add(stored);
        }
        return changed.ToArray();
    }

    #endregion

    #region battles

    /// <summary>
    /// The battle on that player still being fought (begun, not reported or cancelled, not timed out).
    /// </summary>
    BattleData RunningAttackOn(PlayerData defender)
    {
        return store.Battles.FirstOrDefault(b => b.DefenderId == defender.Id && !b.Reported && !b.Cancelled && b.Time + BattleLength > Now);
    }

    /// <summary>
    /// A random other player with a base and no running shield, or null when there is none.
    /// </summary>
    PlayerData Opponent(PlayerData attacker)
    {
        PlayerData[] candidates = store.Players
            .Where(p => p != attacker && p.Info.BuildingRecords.Length > 1 && p.ShieldEndTime <= Now && RunningAttackOn(p) == null)
            .ToArray();
        return candidates.Length == 0 ? null : candidates[random.Next(candidates.Length)];
    }

    /// <summary>
    /// Gc204 for the chosen defender; without one, DefenderUid -1 and no buildings, which the client shows
    /// as "no match found". Fame at stake: 20 each way, shifted by a tenth of the fame difference.
    /// </summary>
    GcAttackTargetInfo AttackTarget(PlayerData attacker, PlayerData defender)
    {
        if (defender == null)
            return new GcAttackTargetInfo { BattleId = -1, DefenderUid = -1 };
        BattleData battle = store.AddBattle(attacker.Id, defender.Id, Now);
        int shift = (defender.Fame - attacker.Fame) / 10;
        short win = (short)Math.Clamp(20 + shift, 1, 40);
        short lose = (short)Math.Clamp(20 - shift, 1, 40);
        battle.FameWin = win;
        battle.FameLose = lose;
        GcAllInfo info = defender.Info;
        return new GcAttackTargetInfo(battle.BattleId, defender.Id, info.NickName, defender.Level, defender.Title,
            win, lose, lose, win, info.BuildingRecords, info.ResourceProducingRecords, info.SundryRecord);
    }

    void Revenge(PlayerData player, CgRevenge revenge, List<AbstractNetMessage> replies)
    {
        BattleData earlier = store.FindBattle(revenge.BattleId);
        PlayerData target = store.Find(revenge.DefenceId);
        // GcRevengeResult.Result as BattleLogManager shows it: 3 shield, 4 already revenged.
        if (target == null || earlier == null || earlier.DefenderId != player.Id)
            replies.Add(AttackTarget(player, null));
        else if (earlier.Report != null && earlier.Report.IsRevenge)
            replies.Add(new GcRevengeResult { Result = 4 });
        else if (target.ShieldEndTime > Now)
            replies.Add(new GcRevengeResult { Result = 3 });
        else
            replies.Add(AttackTarget(player, target));
    }

    /// <summary>
    /// Keeps the report for the defender's log and applies its outcome: the fame at stake to both sides,
    /// the loot taken from the defender's stored resources and put into the attacker's storages (up to what they
    /// hold) with the VIP loot bonus, the troops deployed taken from the attacker's camps (the attack scene saves
    /// nothing), the hero's figures with the VIP experience bonus, and an equipment drop at the chance the attack
    /// view shows.
    /// </summary>
    void ReportBattle(PlayerData attacker, CgReportBattle report, List<AbstractNetMessage> replies)
    {
        BattleData battle = store.FindBattle(report.BattleId);
        PlayerData defender = store.Find(report.DefenderUid);
        if (battle == null || battle.Reported || battle.AttackerId != attacker.Id || defender == null || report.Report == null)
            return;
        battle.Reported = true;
        battle.Report = report.Report;
        if (report.RevengeBattleId > 0 && store.FindBattle(report.RevengeBattleId) is BattleData revenged && revenged.Report != null)
            revenged.Report.IsRevenge = true;
        BattleReportMacro result = report.Report;
        int fame = result.BVictory ? BattleLogManager.AdjustBattleFame(battle.FameWin, result.Star) : -battle.FameLose;
        attacker.Info.RoleRecord.PlayerFame = Math.Max(0, attacker.Fame + fame);
        defender.Info.RoleRecord.PlayerFame = Math.Max(0, defender.Fame - fame);
        TakeResources(defender.Info, result.LootGold, result.LootEnergy, false);
        // The bonuses as the end report shows them (AttackViewInterface, ViewBattleEndReport), each paid one of its
        // day's uses (both counts start again on a new UTC day).
        int bonusGold = Convert.ToInt32(BuffBonus(attacker, AutoGenerate.Type.BufType.LootAmountEnhance, result.LootGold));
        int bonusMana = Convert.ToInt32(BuffBonus(attacker, AutoGenerate.Type.BufType.LootAmountEnhance, result.LootEnergy));
        int bonusExp = Convert.ToInt32(BuffBonus(attacker, AutoGenerate.Type.BufType.HeroPvpExpEnhance, result.HeroGetExp));
        Store(attacker.Info, result.LootGold + bonusGold, result.LootEnergy + bonusMana);
        if (bonusGold + bonusMana + bonusExp > 0)
        {
            if (attacker.LootBonusDate != Today)
                attacker.LootBonusUses = attacker.HeroBonusUses = 0;
            attacker.LootBonusDate = Today;
            attacker.LootBonusUses += bonusGold + bonusMana > 0 ? 1 : 0;
            attacker.HeroBonusUses += bonusExp > 0 ? 1 : 0;
            replies.Add(new GcBuffUpdatedList(Buffs(attacker), null));
        }
        TakeTroops(attacker.Info, result.DropedTroopInfoList);
        // The drop as SceneAttack.GetAttackDropRate counts its chance (the hero going in, the bag's luck and its buff).
        RoleRecordMacro role = attacker.Info.RoleRecord;
        int heroLevel = role.HeroInfoList.FirstOrDefault(h => h.HeroName == role.CurrentActiveHeroName)?.Level ?? 1;
        float luck = role.EquipmentInfoList.Sum(e => new EquipmentInfo(e).AddLuck);
        luck += BuffBonus(attacker, AutoGenerate.Type.BufType.LuckyEnhance, luck);
        float chance = result.BVictory ? EquipmentDropRule2nd.Instance.getDropRateInAttack(heroLevel, luck, result.DamagePercentage, MainLevel(attacker.Info), MainLevel(defender.Info)) : 0;
        if (UnityEngine.Random.Range(0f, 1f) < chance)
        {
            EquipmentDropRule2nd.Instance.Init();
            WaitingEquipment(attacker, EquipmentDropRule2nd.Instance.getNextDrop(heroLevel, luck, null).EquipName, replies);
        }
        KeepHero(role, result.DropedHeroInfo, bonusExp);
    }

    /// <summary>
    /// Takes gold and mana from the stored resources, each record giving what it holds: from every record (loot
    /// comes from mines too) or only from the main building and the storages (a cost, as ResourceManager.GoldCost).
    /// </summary>
    void TakeResources(GcAllInfo info, float gold, float mana, bool storagesOnly)
    {
        foreach (RecordResourceProducingMacro stored in info.ResourceProducingRecords)
        {
            RecordBuildingInfoMacro building = info.BuildingRecords.FirstOrDefault(b => b.Uid == stored.Uid);
            int goldCapacity = 0, manaCapacity = 0;
            if (building != null)
                tables.StorageCapacity(building.BuildingType, building.Level, out goldCapacity, out manaCapacity);
            if (storagesOnly && goldCapacity + manaCapacity == 0)
                continue;
            float takenGold = Math.Min(gold, stored.Gold), takenMana = Math.Min(mana, stored.Energy);
            stored.Gold -= takenGold;
            stored.Energy -= takenMana;
            gold -= takenGold;
            mana -= takenMana;
        }
    }

    static int MainLevel(GcAllInfo info)
    {
        RecordBuildingInfoMacro main = info.BuildingRecords.FirstOrDefault(b => b.BuildingType == (int)AutoGenerate.Type.BuildingType.Main);
        return main == null ? 1 : main.Level;
    }

    /// <summary>
    /// Takes the troops deployed in a battle out of the camps, each kind from the first camps that hold it; a kind
    /// none are left of leaves the camp's record (as BuildingCamp.WriteFuncRecord writes it).
    /// </summary>
    static void TakeTroops(GcAllInfo info, DropedTroopInfoMacro[] deployed)
    {
        foreach (DropedTroopInfoMacro troop in deployed ?? new DropedTroopInfoMacro[0])
        {
            int left = troop.Number;
            foreach (RecordTroopProducedMacro camp in info.TroopProducedRecords)
            {
                for (int i = 0; i < camp.TroopTypeList.Length && left > 0; i++)
                {
                    if (camp.TroopTypeList[i].Value != troop.Type)
                        continue;
                    int taken = Math.Min(left, camp.TroopNumList[i].Value);
                    camp.TroopNumList[i].Value -= taken;
                    left -= taken;
                }
            }
        }
        foreach (RecordTroopProducedMacro camp in info.TroopProducedRecords)
        {
            int[] kept = Enumerable.Range(0, camp.TroopNumList.Length).Where(i => camp.TroopNumList[i].Value > 0).ToArray();
            camp.TroopTypeList = kept.Select(i => camp.TroopTypeList[i]).ToArray();
            camp.TroopNumList = kept.Select(i => camp.TroopNumList[i]).ToArray();
        }
    }

    GcRefreshBattleReportLog BattleLogs(PlayerData player)
    {
        BattleReportLogMacro[] logs = store.Battles
            .Where(b => b.DefenderId == player.Id && b.Reported)
            .OrderByDescending(b => b.Time)
            .Take(LogCount)
            .Reverse() // the client shows the last one first
            .Select(b =>
            {
                PlayerData attacker = store.Find(b.AttackerId);
                return new BattleReportLogMacro(b.BattleId, b.AttackerId, attacker == null ? string.Empty : attacker.Info.NickName,
                    attacker == null ? 1 : attacker.Level, attacker == null ? 0 : attacker.Title, b.Time, b.Report, b.IsRead,
                    b.OpData != null, null);
            })
            .ToArray();
        return new GcRefreshBattleReportLog(logs);
    }

    static GcGetPlayerDetails PlayerDetails(PlayerData player)
    {
        GcAllInfo info = player.Info;
        return new GcGetPlayerDetails(player.Id, info.NickName, player.Level, player.Title, player.Fame, info.RoleRecord,
            info.BuildingRecords, info.ResourceProducingRecords, info.TroopProducingRecords, info.TroopProducedRecords,
            info.TroopTechnologyRecord, info.SundryRecord, info.AllianceTroop);
    }

    GcPlayerRankings PlayerRankings(PlayerData self)
    {
        PlayerData[] ranked = RankedPlayers();
        PlayerRankingsMacro Row(PlayerData p) => new PlayerRankingsMacro(p.Id, Rank(ranked, p), LastRank(playerRanks, p.Id, Rank(ranked, p)),
            p.Info.NickName, p.Level, p.Fame, store.FindClan(p.ClanId)?.Info.ClanName ?? string.Empty, store.FindClan(p.ClanId)?.Info.ClanIconType ?? 0, 0, p.Title);
        var rankings = new GcPlayerRankings(ranked.Take(100).Select(Row).ToArray(), Row(self));
        RememberRanks(playerRanks, ranked.Select(p => p.Id));
        return rankings;
    }

    /// <summary>
    /// The players in the order of the player rank list (by fame), which also ranks the clan members.
    /// </summary>
    PlayerData[] RankedPlayers()
    {
        return store.Players.OrderByDescending(p => p.Fame).ThenBy(p => p.Id).ToArray();
    }

    static int Rank(PlayerData[] ranked, PlayerData player)
    {
        return Array.IndexOf(ranked, player) + 1;
    }

    #endregion
}
