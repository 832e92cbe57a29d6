/*
 * Caches three leaderboards (player, clan and activity) and the local player's own entry for each,
 * and rebuilds them from server replies. A caller invokes one of the SendQueryRank methods. If
 * `force` is true or the cached list is empty, a request carrying `MapDataCollection.PlayerId`
 * goes out. Otherwise the UI refresh message is raised at once from the cache. Replies reach
 * `OnMessage` only after `Init` has registered it as a network listener; it clears and refills the
 * matching list and then raises the same refresh message, so the UI gets one refresh signal on
 * either path.
 */
using System.Collections.Generic;
using Message;
using UnityEngine;

internal class RankManager
{
    #region 常量

    /// <summary>
    /// Cap on clan entries copied from a reply. An own entry ranked beyond it is appended after the
    /// cap, so `ClanRankings` can hold up to 101 entries.
    /// </summary>
    private const int MaxRankItemCount = 100;

    #endregion

    #region 单例

    /// <summary>
    /// `volatile` together with the second null check inside the lock lets concurrent first callers
    /// of `Instance` create only one object, and lets other threads see it fully built.
    /// </summary>
    private static volatile RankManager _instance;
    private static readonly object Lock;

    private RankManager()
    {
    }

    static RankManager()
    {
        Lock = new object();
    }

    public static RankManager Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (Lock)
                {
                    if (_instance == null)
                    {
                        _instance = new RankManager();
                    }
                }
            }
            return _instance;
        }
    }
    #endregion

    #region 成员变量


    /// <summary>
    /// These lists are public and are cleared and refilled in place by `OnMessage`, so any holder
    /// of a list reference sees the new contents after each reply.
    /// </summary>
    public List<PlayerRankingsMacro> PlayerRankings = new List<PlayerRankingsMacro>();
    public List<AllianceRankingsMacro> ClanRankings = new List<AllianceRankingsMacro>();
    public List<ActivityPlayerRankingsMacro> ActivityPlayerRankings = new List<ActivityPlayerRankingsMacro>();

    /// <summary>
    /// Set straight from each reply's `SelfInfo`, even when the reply has no ranking list, so these
    /// may be null.
    /// </summary>
    public PlayerRankingsMacro MyPlayerRank;
    public AllianceRankingsMacro MyClanRank;
    public ActivityPlayerRankingsMacro MyActivityRank;

    private bool _isInited;
    #endregion

    #region 函数

    public void Init()
    {
        MsgCenter.NetworkCenter.AddListener(OnMessage, MsgInternalDefine.Network);
        _isInited = true;
    }

    /// <summary>
    /// With `force` false and a non-empty cache, no request is sent. A reply without rankings
    /// leaves the list empty, so every later call sends a request again.
    /// </summary>
    public void SendQueryRankPlayer(bool force)
    {
        if (force || PlayerRankings.Count == 0)
        {
            CgGetPlayerRankings req = new CgGetPlayerRankings(MapDataCollection.PlayerId);
            NetMessageCenter.Instance.SendMessageImmediately(req);
        }
        else
        {
            UIRankMsg.SendUIRankMsg(MsgUIRankDefine.RankPlayerRefresh);
        }
    }

    public void SendQueryRankActivity(bool force)
    {
        if (force || ActivityPlayerRankings.Count == 0)
        {
            CgGetActivityPlayerRankings req = new CgGetActivityPlayerRankings(MapDataCollection.PlayerId);
            NetMessageCenter.Instance.SendMessageImmediately(req);
            Debug.Log("SendQueryRankActivity:" + req);
        }
        else
        {
            UIRankMsg.SendUIRankMsg(MsgUIRankDefine.RankActivityRefresh);
        }
    }

    public void SendQueryRankClan(bool force)
    {
        // Registers the network listener, so the clan reply can be delivered to `OnMessage`.
        Init();
        if (force || ClanRankings.Count == 0)
        {
            CgGetAllianceRankings req = new CgGetAllianceRankings(MapDataCollection.PlayerId);
            NetMessageCenter.Instance.SendMessageImmediately(req);
        }
        else
        {
            UIRankMsg.SendUIRankMsg(MsgUIRankDefine.RankClanRefresh);
        }
        
    }

    #endregion

    #region 排行榜各种活动

    /// <summary>
    /// Values are produced by casting the integer `RankType` of the dynamic rank reply, so these
    /// numbers must stay fixed. No member has the value 1 or 2.
    /// </summary>
    public enum ACTIVITY_TYPE
    {
        NONE = 0,
        DONATE = 3, //! 富豪榜堆dps
        HERO_DAMAGE = 4, //英雄榜堆block_damage
        TROOP_DAMAGE = 5, //战力堆dps
        TOTAL_DAMAGE = 6, //狂爆榜堆block_damage
        GOLD_ROB = 7, // 大盗 堆gold_rob
        MANA_ROB = 8, //! 大盗 堆mana_rob
        TOTAL_RESOURCE_ROB = 9, //! 大盗
    }

    #region 变量

    private ACTIVITY_TYPE CurrentDynamicRankType = ACTIVITY_TYPE.NONE;
    public string DynamicRankTitle;
    /// <summary>
    /// Becomes true once a dynamic rank reply sets any type other than NONE (0).
    /// </summary>
    public bool HasDynamicRank { get { return CurrentDynamicRankType != ACTIVITY_TYPE.NONE; } }

    #endregion

    #endregion

    #region 收到信息

    /// <summary>
    /// Dispatches on the message id. A message body that is not an `AbstractNetMessage` is ignored.
    /// </summary>
    private void OnMessage(MsgBase msg)
    {
        if (this == null) return;
        AbstractNetMessage message = msg.msgBody as AbstractNetMessage;
        if (message == null) return;

        if (message.Type == Message.MessageId.GC_PLAYER_RANKINGS)
        {
            // Clearing before the null check means a reply with no rankings empties the cache
            // while `MyPlayerRank` is still updated.
            PlayerRankings.Clear();
            GcPlayerRankings msgGcPlayerRankings = message as GcPlayerRankings;
            MyPlayerRank = msgGcPlayerRankings.SelfInfo;
            if (msgGcPlayerRankings.Rankings != null)
            {
                // An own entry ranked beyond 8 is put at index 0, ahead of the server list. For
                // example, Ranking 15 gives [self, r1, r2, …]. At 8 or better it is not added
                // separately.
                bool isSelfInShow = msgGcPlayerRankings.SelfInfo != null && msgGcPlayerRankings.SelfInfo.Ranking > 8;
                if (isSelfInShow)
                {
                    PlayerRankings.Add(msgGcPlayerRankings.SelfInfo);
                }

                foreach (PlayerRankingsMacro rank in msgGcPlayerRankings.Rankings)
                {
                    PlayerRankings.Add(rank);
                }
            }
            UIRankMsg.SendUIRankMsg(MsgUIRankDefine.RankPlayerRefresh);
        }
        else if(message.Type == Message.MessageId.GC_ALLIANCE_RANKINGS)
        {
            ClanRankings.Clear();
            GcAllianceRankings msgGcAllianceRankings = message as GcAllianceRankings;
            MyClanRank = msgGcAllianceRankings.SelfInfo;
            if (msgGcAllianceRankings.Rankings != null)
            {
                foreach (AllianceRankingsMacro rank in msgGcAllianceRankings.Rankings)
                {
                    // Example: with 150 server entries, only the first 100 are kept. An own rank
                    // of 120 is then appended as the 101st entry, while an own rank of 50 is not
                    // appended.
                    if (ClanRankings.Count >= MaxRankItemCount)
                        break;
                    ClanRankings.Add(rank);
                }
                if (msgGcAllianceRankings.SelfInfo != null 
                    && msgGcAllianceRankings.SelfInfo.Ranking > MaxRankItemCount)
                {
                    ClanRankings.Add(msgGcAllianceRankings.SelfInfo);
                }
            }
            UIRankMsg.SendUIRankMsg(MsgUIRankDefine.RankClanRefresh);
        }
        else if (message.Type == MessageId.GC_ACTIVITY_PLAYER_RANKINGS)
        {
            Debug.Log("GC_ACTIVITY_PLAYER_RANKINGS:" + message);
            ActivityPlayerRankings.Clear();
            GcActivityPlayerRankings msgGcPlayerRankings = message as GcActivityPlayerRankings;
            MyActivityRank = msgGcPlayerRankings.SelfInfo;
            if (msgGcPlayerRankings.Rankings != null)
            {
                // Same rule as the player list: an own entry ranked beyond 8 goes first.
                bool isSelfInShow = msgGcPlayerRankings.SelfInfo != null && msgGcPlayerRankings.SelfInfo.Ranking > 8;
                if (isSelfInShow)
                {
                    ActivityPlayerRankings.Add(msgGcPlayerRankings.SelfInfo);
                }

                foreach (ActivityPlayerRankingsMacro rank in msgGcPlayerRankings.Rankings)
                {
                    ActivityPlayerRankings.Add(rank);
                }
            }
            UIRankMsg.SendUIRankMsg(MsgUIRankDefine.RankActivityRefresh);
        }
        else if (message.Type == MessageId.GC_DYNAMIC_RANK_INFO)
        {
            GcDynamicRankInfo msgGc = message as GcDynamicRankInfo;
            // The integer is cast without a range check. Any non-zero value, named in the enum or
            // not, makes `HasDynamicRank` true.
            CurrentDynamicRankType = (ACTIVITY_TYPE) msgGc.RankType;
            DynamicRankTitle = msgGc.RankName;
        }
    }

    #endregion
}
