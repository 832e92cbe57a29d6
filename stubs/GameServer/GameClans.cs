// Stand-in for the game's server (not the real server): clans made of the stored players. A clan keeps
// its info, members, managers, chat and events; requests are answered with the replies MailBoxManager
// and ClanManager handle (Gc302, 303, 305, 307, 312, 314, 319, 321, 322, 323, 325, 328, 330). What the other
// members did comes with the player's next heartbeat.
using System;
using System.Collections.Generic;
using System.Linq;
using Message;

public sealed class ClanData
{
    public ClanInfoMacro Info { get; set; }
    public List<long> Members { get; set; } = new List<long>();
    public List<long> Managers { get; set; } = new List<long>();
    public List<ClanMessageChatMacro> Chat { get; set; } = new List<ClanMessageChatMacro>();
    public List<ClanMessageEventMacro> Events { get; set; } = new List<ClanMessageEventMacro>();
}

public sealed partial class GameProtocol
{
    const int ClanMessagesKept = 50;

    /// <summary>
    /// Troops given to a player that his client has not been told of yet (Gc319), by player id.
    /// </summary>
    readonly Dictionary<long, List<GcBeDonated>> beDonated = new Dictionary<long, List<GcBeDonated>>();

    /// <summary>
    /// The help requests (by asking player) each player was last told of in Gc305, so that those gone since go
    /// in its DeleteList.
    /// </summary>
    readonly Dictionary<long, long[]> toldRequests = new Dictionary<long, long[]>();

    /// <summary>
    /// The rank each player and each clan had in the last list the server gave.
    /// </summary>
    readonly Dictionary<long, int> playerRanks = new Dictionary<long, int>();
    readonly Dictionary<long, int> clanRanks = new Dictionary<long, int>();

    /// <summary>
    /// Handles a clan request; false when the message is not one.
    /// </summary>
    bool HandleClan(PlayerData player, AbstractNetMessage message, List<AbstractNetMessage> replies)
    {
        ClanData clan = store.FindClan(player.ClanId);
        switch (message)
        {
            case CgCreateClan m:
                if (clan != null)
                {
                    replies.Add(Error(GcSimpleMessageErrorCode.AlreadyHasClan, message.Type));
                    break;
                }
                clan = store.AddClan(m.ClanInfo ?? new ClanInfoMacro());
                Join(player, clan);
                clan.Managers.Add(player.Id);
                replies.Add(SelfClanInfo(clan));
                break;
            case CgModifyClan m:
                if (clan == null || !clan.Managers.Contains(player.Id) || m.ClanInfo == null)
                {
                    replies.Add(Error(GcSimpleMessageErrorCode.NotFindPlayer, message.Type));
                    break;
                }
                clan.Info.ClanName = m.ClanInfo.ClanName;
                clan.Info.ClanIconType = m.ClanInfo.ClanIconType;
                clan.Info.JoinCondation = m.ClanInfo.JoinCondation;
                clan.Info.FameToJoin = m.ClanInfo.FameToJoin;
                clan.Info.Description = m.ClanInfo.Description;
                replies.Add(SelfClanInfo(clan));
                break;
            case CgGetClanList m:
                IEnumerable<ClanData> found = store.Clans;
                if (!string.IsNullOrEmpty(m.ClanName))
                    found = found.Where(c => c.Info.ClanName != null && c.Info.ClanName.Contains(m.ClanName, StringComparison.OrdinalIgnoreCase));
                replies.Add(new GcClanList { ClanList = found.Take(50).Select(Info).ToArray() });
                break;
            case CgGetClanMemberList m:
                ClanData listed = store.FindClan(m.ClanId);
                replies.Add(new GcClanMemeberList { IsSelf = m.IsSelf, PlayerList = listed == null ? new PlayerInfoMacro[0] : Members(listed) });
                break;
            case CgGetClanDetailInfoByClanId m:
                replies.Add(ClanDetail(store.FindClan(m.ClanId)));
                break;
            case CgGetClanDetailInfoByPlayerId m:
                PlayerData member = store.Find(m.PlayerId);
                replies.Add(ClanDetail(member == null ? null : store.FindClan(member.ClanId)));
                break;
            case CgGetClanMessage m:
                replies.Add(ClanMessages(clan, m.LoaclNewestMessageTime));
                if (clan != null)
                    replies.Add(DonateState(player, clan));
                break;
            case CgHeartbeat _:
                ClanNews(player, clan, replies);
                return false; // the heartbeat is handled further too
            case CgClanOperation m:
                ClanOperation(player, clan, m, replies);
                break;
            case CgInviteJoinClan m:
                PlayerData invited = store.Find(m.TargetPlayerId);
                if (clan != null && invited != null && invited.ClanId == 0)
                {
                    invited.Invites = invited.Invites.Where(i => i.ClanId != clan.Info.ClanId).Concat(new[]
                    {
                        new InvitedMessageMacro { SourcePlayerId = player.Id, SourcePlayerName = player.Info.NickName, SourcePlayerLevel = player.Level,
                            ClanId = clan.Info.ClanId, ClanName = clan.Info.ClanName, ClanIconType = clan.Info.ClanIconType, MsgTimeInServer = Now },
                    }).ToArray();
                }
                break;
            case CgGetInvitedPlayerList _:
                replies.Add(new GcInvitedPlayerListResult
                {
                    InvitedPlayerList = store.Players.Where(p => p.ClanId == 0 && p != player).Take(50)
                        .Select(p => new InvitedPlayerMacro { PlayerId = p.Id, Name = p.Info.NickName, Level = p.Level, Fame = p.Fame, CurrentTitle = p.Title })
                        .ToArray(),
                });
                break;
            case CgDonate m:
                Donate(player, clan, m, replies);
                break;
            case CgGetAllianceRankings _:
                ClanData[] ranked = store.Clans.OrderByDescending(ClanFame).ToArray();
                AllianceRankingsMacro Row(ClanData c) => new AllianceRankingsMacro(c.Info.ClanId, Array.IndexOf(ranked, c) + 1,
                    LastRank(clanRanks, c.Info.ClanId, Array.IndexOf(ranked, c) + 1), c.Info.ClanName, c.Info.ClanIconType, ClanFame(c), c.Members.Count);
                replies.Add(new GcAllianceRankings { Rankings = ranked.Take(100).Select(Row).ToArray(), SelfInfo = clan == null ? null : Row(clan) });
                RememberRanks(clanRanks, ranked.Select(c => c.Info.ClanId));
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>
    /// What a player in a clan gets at login: the clan (Gc322); otherwise the invitations (Gc323).
    /// </summary>
    void ClanAtLogin(PlayerData player, List<AbstractNetMessage> replies)
    {
        ClanData clan = store.FindClan(player.ClanId);
        beDonated.Remove(player.Id); // the troops come in GcAllInfo
        toldRequests.Remove(player.Id);
        if (clan != null)
        {
            replies.Add(SelfClanInfo(clan));
            replies.Add(DonateState(player, clan));
        }
        else if (player.Invites.Length > 0)
            replies.Add(new GcInvitedMessageList { MessageList = player.Invites });
    }

    void ClanOperation(PlayerData player, ClanData clan, CgClanOperation operation, List<AbstractNetMessage> replies)
    {
        var type = (ClanMailMessageType)operation.OpertionType;
        bool done = false;
        switch (type)
        {
            case ClanMailMessageType.Chat:
                if (clan != null)
                {
                    var chat = new ClanMessageChatMacro(player.Id, player.Info.NickName, player.Level, player.Title, operation.ChatText, Now);
                    Keep(clan.Chat, chat);
                    replies.Add(new GcClanMessage(new[] { chat }, new ClanMessageEventMacro[0]));
                    return;
                }
                break;
            case ClanMailMessageType.Leave:
                done = clan != null;
                if (done)
                {
                    Event(clan, player, operation.OpertionType);
                    Leave(player, clan);
                }
                break;
            case ClanMailMessageType.JoinIn:
            case ClanMailMessageType.JoinInBeinvited:
                ClanData joined = store.FindClan(operation.AllianceId);
                var condition = joined == null ? ClanManager.JoinInCondation.closed : (ClanManager.JoinInCondation)joined.Info.JoinCondation;
                bool invited = player.Invites.Any(i => i.ClanId == operation.AllianceId);
                done = clan == null && joined != null && (type == ClanMailMessageType.JoinInBeinvited ? invited
                    : condition == ClanManager.JoinInCondation.free || (condition == ClanManager.JoinInCondation.fame && player.Fame >= joined.Info.FameToJoin));
                if (done)
                {
                    Join(player, joined);
                    Event(joined, player, operation.OpertionType);
                    replies.Add(new GcClanOperationResult { OpertionType = operation.OpertionType, Result = 1 });
                    replies.Add(SelfClanInfo(joined));
                    return;
                }
                break;
            case ClanMailMessageType.RequistHelp:
                done = clan != null;
                if (done)
                {
                    RemoveHelpRequest(player, clan);
                    Keep(clan.Events, new ClanMessageEventMacro(player.Id, player.Info.NickName, player.Level, player.Title, operation.OpertionType,
                        player.Info.AllianceTroop.Sum(t => tables.HousingSpace(t.Type) * t.Num), tables.AllianceTroopCapacity(AllianceCenterLevel(player)), Now, 0, null, new AllianceTroopMacro[0]));
                }
                break;
            case ClanMailMessageType.Fire:
            case ClanMailMessageType.Appoint:
                PlayerData target = store.Find(operation.OperatedId);
                done = clan != null && clan.Managers.Contains(player.Id) && target != null && target.ClanId == player.ClanId && target != player;
                if (done && type == ClanMailMessageType.Fire)
                    Leave(target, clan);
                else if (done && !clan.Managers.Contains(target.Id))
                    clan.Managers.Add(target.Id);
                break;
        }
        replies.Add(new GcClanOperationResult { OpertionType = operation.OpertionType, Result = (byte)(done ? 1 : 0) });
    }

    /// <summary>
    /// Troops given to a clan member who asked for help: taken from the giver's camps, added to the
    /// receiver's alliance troops (told in his next heartbeat, and in his next GcAllInfo) and counted, in
    /// housing space, on the help request, which they must fit, and on the giver's contribution (its member
    /// rows sent again, Gc321).
    /// </summary>
    void Donate(PlayerData player, ClanData clan, CgDonate donate, List<AbstractNetMessage> replies)
    {
        PlayerData target = store.Find(donate.TargetPlayerId);
        ClanMessageEventMacro request = clan == null ? null : clan.Events.FirstOrDefault(e =>
            e.SourcePlayerId == donate.TargetPlayerId && e.OpertionType == (byte)ClanMailMessageType.RequistHelp);
        Dictionary<int, int> troops = donate.TroopTypeList ?? new Dictionary<int, int>();
        int space = troops.Sum(t => tables.HousingSpace(t.Key) * t.Value);
        bool done = target != null && target != player && target.ClanId == player.ClanId && request != null
            && troops.All(t => t.Value > 0 && CampTroops(player, t.Key) >= t.Value)
            && request.CurCount + space <= request.MaxCount;
        if (done)
        {
            var given = new List<AllianceTroopMacro>();
            foreach (KeyValuePair<int, int> troop in troops)
            {
                TakeFromCamps(player, troop.Key, troop.Value);
                RecordTroopInfoMacro research = player.Info.TroopTechnologyRecord.TroopInfoList.FirstOrDefault(t => t.TroopType == troop.Key);
                given.Add(new AllianceTroopMacro((byte)troop.Key, troop.Value, research == null ? (byte)1 : research.TroopLevel));
            }
            target.Info.AllianceTroop = target.Info.AllianceTroop.Concat(given).ToArray();
            request.CurCount += space;
            player.ClanContribution += space;
            request.TroopTypeList = (request.TroopTypeList ?? new AllianceTroopMacro[0]).Concat(given).ToArray();
            if (!beDonated.TryGetValue(target.Id, out List<GcBeDonated> told))
                beDonated[target.Id] = told = new List<GcBeDonated>();
            told.Add(new GcBeDonated(player.Id, player.Info.NickName, given.ToArray(), Now));
        }
        replies.Add(new GcDonateResult { Result = done, TroopTypeList = player.Info.TroopProducedRecords, TroopList = troops });
        if (done)
            replies.Add(new GcClanMemberInfoUpdated(Members(clan)));
        if (clan != null)
            replies.Add(DonateState(player, clan));
    }

    /// <summary>
    /// The news of the player's clan for his heartbeat: troops given to him, the chat and events (help requests
    /// come only in Gc305, from which the client makes their rows) and the help requests.
    /// </summary>
    void ClanNews(PlayerData player, ClanData clan, List<AbstractNetMessage> replies)
    {
        if (beDonated.Remove(player.Id, out List<GcBeDonated> donated))
            replies.AddRange(donated);
        if (clan == null)
            return;
        replies.Add(ClanMessages(clan, 0));
        replies.Add(DonateState(player, clan));
    }

    static GcClanMessage ClanMessages(ClanData clan, long after)
    {
        return new GcClanMessage(
            clan == null ? new ClanMessageChatMacro[0] : clan.Chat.Where(c => c.MsgTimeInServer > after).ToArray(),
            clan == null ? new ClanMessageEventMacro[0] : clan.Events.Where(e => e.MsgTimeInServer > after && !IsHelpRequest(e)).ToArray());
    }

    /// <summary>
    /// The clan's help requests (Gc305): the seconds until the player may ask again, every request, and
    /// the askers of those the player was told of that are gone.
    /// </summary>
    GcDonateState DonateState(PlayerData player, ClanData clan)
    {
        ClanMessageEventMacro[] requests = clan.Events.Where(IsHelpRequest).ToArray();
        ClanMessageEventMacro own = requests.FirstOrDefault(e => e.SourcePlayerId == player.Id);
        long wait = own == null ? 0 : own.MsgTimeInServer + ClanManager.TIME_REQUEST_HELP_CD * 1000L - Now;
        long[] asking = requests.Select(e => e.SourcePlayerId).ToArray();
        long[] gone = toldRequests.TryGetValue(player.Id, out long[] told) ? told.Except(asking).ToArray() : new long[0];
        toldRequests[player.Id] = asking;
        return new GcDonateState((int)Math.Max(0, wait / 1000), requests.Select(e => new DonateMacro(e.SourcePlayerId, e.SourcePlayerName,
            e.SourcePlayerLevel, e.SourcePlayerTitle, e.MsgTimeInServer, e.CurCount, e.MaxCount)).ToArray(), gone);
    }

    static bool IsHelpRequest(ClanMessageEventMacro message)
    {
        return message.OpertionType == (byte)ClanMailMessageType.RequistHelp;
    }

    static void RemoveHelpRequest(PlayerData player, ClanData clan)
    {
        clan.Events.RemoveAll(e => e.SourcePlayerId == player.Id && IsHelpRequest(e));
    }

    static int LastRank(Dictionary<long, int> given, long id, int rank)
    {
        return given.TryGetValue(id, out int last) ? last : rank;
    }

    /// <summary>
    /// Keeps the ranks of a list as given (ids in rank order) for the next list's LastRanking.
    /// </summary>
    static void RememberRanks(Dictionary<long, int> given, IEnumerable<long> ranked)
    {
        given.Clear();
        foreach (long id in ranked)
            given[id] = given.Count + 1;
    }

    static int CampTroops(PlayerData player, int troopType)
    {
        int count = 0;
        foreach (RecordTroopProducedMacro camp in player.Info.TroopProducedRecords)
            for (int i = 0; i < camp.TroopTypeList.Length && i < camp.TroopNumList.Length; i++)
                if (camp.TroopTypeList[i].Value == troopType)
                    count += camp.TroopNumList[i].Value;
        return count;
    }

    static void TakeFromCamps(PlayerData player, int troopType, int count)
    {
        foreach (RecordTroopProducedMacro camp in player.Info.TroopProducedRecords)
            for (int i = 0; i < camp.TroopTypeList.Length && i < camp.TroopNumList.Length && count > 0; i++)
                if (camp.TroopTypeList[i].Value == troopType)
                {
                    int taken = Math.Min(count, camp.TroopNumList[i].Value);
                    camp.TroopNumList[i].Value -= taken;
                    count -= taken;
                }
    }

    static int AllianceCenterLevel(PlayerData player)
    {
        RecordBuildingInfoMacro center = player.Info.BuildingRecords.FirstOrDefault(b => b.BuildingType == 3);
        return center == null ? 0 : center.Level;
    }

    static void Keep<T>(List<T> messages, T message)
    {
        messages.Add(message);
        if (messages.Count > ClanMessagesKept)
            messages.RemoveAt(0);
    }

    /// <summary>
    /// A member's join or leave, as a row of the clan's event tab (ItemClanMsgInfo).
    /// </summary>
    static void Event(ClanData clan, PlayerData player, byte type)
    {
        Keep(clan.Events, new ClanMessageEventMacro(player.Id, player.Info.NickName, player.Level, player.Title, type, 0, 0, Now, 0, null, new AllianceTroopMacro[0]));
    }

    void Join(PlayerData player, ClanData clan)
    {
        player.ClanId = clan.Info.ClanId;
        player.Invites = new InvitedMessageMacro[0];
        player.ClanContribution = 0;
        if (!clan.Members.Contains(player.Id))
            clan.Members.Add(player.Id);
    }

    void Leave(PlayerData player, ClanData clan)
    {
        RemoveHelpRequest(player, clan);
        player.ClanId = 0;
        clan.Members.Remove(player.Id);
        clan.Managers.Remove(player.Id);
        if (clan.Members.Count == 0)
            store.RemoveClan(clan);
        else if (clan.Managers.Count == 0)
            clan.Managers.Add(clan.Members[0]);
    }

    int ClanFame(ClanData clan)
    {
        return clan.Members.Select(store.Find).Where(p => p != null).Sum(p => p.Fame);
    }

    ClanInfoMacro Info(ClanData clan)
    {
        clan.Info.PlayerCount = clan.Members.Count;
        clan.Info.TotalFame = ClanFame(clan);
        return clan.Info;
    }

    /// <summary>
    /// The member rows: rank and last rank as the player rank list gives them, contribution as kept.
    /// </summary>
    PlayerInfoMacro[] Members(ClanData clan)
    {
        PlayerData[] ranked = RankedPlayers();
        return clan.Members.Select(store.Find).Where(p => p != null)
            .Select(p => new PlayerInfoMacro(p.Id, p.Info.NickName, p.Level, p.Fame, (byte)(clan.Managers.Contains(p.Id) ? 1 : 0),
                LastRank(playerRanks, p.Id, Rank(ranked, p)), Rank(ranked, p), p.ClanContribution, p.Title))
            .ToArray();
    }

    GcSelfClanInfo SelfClanInfo(ClanData clan)
    {
        return new GcSelfClanInfo(Info(clan), Members(clan), clan.Chat.ToArray(), clan.Events.ToArray());
    }

    GcClanDetailInfo ClanDetail(ClanData clan)
    {
        return clan == null ? new GcClanDetailInfo { Result = false }
            : new GcClanDetailInfo { Result = true, ClanInfo = Info(clan), PlayerList = Members(clan) };
    }
}
