/*
 * Keeps the client's clan mailbox and clan request state, and turns incoming server clan messages
 * into local state and UI notices. MailBoxBase holds the event and chat lists, drops duplicates,
 * orders entries newest first, caps the event list and advances the last-seen times in
 * Level.MailEventData. MailBoxManager is a lazily created singleton: its request methods send clan
 * operations and mark a request id busy until a paired reply type arrives. OnReceivedMsg first
 * releases any pending request matched by the incoming type, then dispatches on the type to update
 * ClanEventBox, the invite list, ClanManager and the UI. When a tracked request is completed this
 * way, it ends by reporting that request's success.
 */
using System;
using System.Collections.Generic;
using Message;
using UnityEngine;

public class MailBoxBase
{
    private const int MaxChatCount = 100;
    /// <summary>
    /// Cap on the event list, enforced only by SortAndClipEvent, which keeps the first 50 entries
    /// after sorting newest first.
    /// </summary>
    private const int MaxEventCount = 50;

    /// <summary>
    /// Kept newest first after each SortAndClipEvent; entries are shared objects, and GC_BE_DONATED
    /// edits CurCount in place on one of them.
    /// </summary>
    public List<ClanMessageEventMacro> EventList = new List<ClanMessageEventMacro>();
    public List<ClanMessageChatMacro> ChatList = new List<ClanMessageChatMacro>();


    /// <summary>
    /// Returns true only when the event is both new to the list and newer than the stored last
    /// event time. A duplicate matches on all five compared fields and is rejected. An older but
    /// unseen event is still added and returns false, so callers count it as not new.
    /// </summary>
    public bool AddEvent(ClanMessageEventMacro marco)
    {
        ClanMessageEventMacro findResult = EventList.Find(item => 
                                                            item.OpertionType == marco.OpertionType && item.SourcePlayerId == marco.SourcePlayerId &&
                                                            item.MsgTimeInServer == marco.MsgTimeInServer && item.CurCount == marco.CurCount && item.MaxCount == marco.MaxCount);
        if (findResult != null)
        {
            return false;
        }
        
        EventList.Add(marco);

        // The last-seen time only moves forward: with a stored time of 500, an event at 480 is
        // added but returns false, and one at 520 moves the stored time to 520 and returns true.
        bool isSuccess = marco.MsgTimeInServer > Level.MailEventData.LastEventMessageTime;
        if (isSuccess)
        {
            Level.MailEventData.LastEventMessageTime = marco.MsgTimeInServer;
        }
        return isSuccess;
    }

    /// <summary>
    /// Same scheme as AddEvent: a chat entry is a duplicate when time, sender and text all match.
    /// True means it was added and advanced LastChatMessageTime.
    /// </summary>
    public bool AddChat(ClanMessageChatMacro marco)
    {
        ClanMessageChatMacro findResult = ChatList.Find(item => item.MsgTimeInServer == marco.MsgTimeInServer && item.SourcePlayerId == marco.SourcePlayerId && item.ChatText == marco.ChatText);
        if (findResult != null)
        {
            return false;
        }
        
        ChatList.Add(marco);
        bool isSuccess = marco.MsgTimeInServer > Level.MailEventData.LastChatMessageTime;
        if (isSuccess)
        {
            Level.MailEventData.LastChatMessageTime = marco.MsgTimeInServer;
        }
        return isSuccess;
    }

    /// <summary>
    /// Rebuilds every type 4 event from the given donate data and returns whether any rebuilt entry
    /// was newer than the last-seen event time. Entries whose current count already equals the max
    /// count are not rebuilt, so they disappear from the list.
    /// </summary>
    public bool RefreshDonateMail(List<DonateMacro> donateMacros)
    {
        // Clearing first means the AddEvent duplicate check cannot match old type 4 entries, so
        // each remaining donate entry is added again.
        EventList.RemoveAll(item => item.OpertionType == 4);
        bool canTipSoldierReceived = false;
        foreach (var donateMacro in donateMacros)
        {
            if (donateMacro.CurrentDonateCount == donateMacro.MaxDonateCount)
            {
                continue;
            }
            ClanMessageEventMacro macro = new ClanMessageEventMacro(
                                    donateMacro.TargetPlayerId,
                                    donateMacro.TargetPlayerName,
                                    donateMacro.TargetPlayerLevel,
                                    donateMacro.TargetPlayerTitle,
                                    (byte) 4,
                                    donateMacro.CurrentDonateCount,
                                    donateMacro.MaxDonateCount,
                                    donateMacro.TargetDonateTime,
                                    -1,
                                    "",
                                    null);
            // AddEvent also advances LastEventMessageTime, so only the first entry newer than the
            // stored time, or any later one newer still, sets the flag.
            if (AddEvent(macro))
            {
                canTipSoldierReceived = true;
            }
        }

        SortAndClipEvent();
        return canTipSoldierReceived;
    }

    /// <summary>
    /// Drops type 4 events whose CurCount has reached or passed MaxCount without fetching new data.
    /// GC_DONATE_RESULT calls it after both success and failure.
    /// </summary>
    public void RefreshDonateMail()
    {
        EventList.RemoveAll(item => item.OpertionType == 4 && item.CurCount >= item.MaxCount);
        SortAndClipEvent();
    }

    /// <summary>
    /// Sorts events newest first, then trims to MaxEventCount. Example: 60 events give
    /// RemoveRange(50, 10), which drops the 10 oldest.
    /// </summary>
    public void SortAndClipEvent()
    {
        EventList.Sort(SortEventByTime);
        int currentCount = EventList.Count;
        // An empty list returns before the trim and the log line.
        if (currentCount == 0)
        {
            return;
        }
        if (currentCount > MaxEventCount)
        {
            EventList.RemoveRange(MaxEventCount, currentCount - MaxEventCount);
        }
        Debug.Log("SortAndClipEvent current count:" + EventList.Count + ",old count:" + currentCount);
    }

    public void SortAndClipChat()
    {
        // Orders chat newest first; unlike events, the chat list is not trimmed here.
        ChatList.Sort(SortChatByTime);
    }

    /// <summary>
    /// Descending comparer on MsgTimeInServer: with A at 200 and B at 100, the difference is 100
    /// and the result is -1, so A sorts first. Equal times give 0 and keep no set order, because
    /// List.Sort is not stable.
    /// </summary>
    public static int SortEventByTime(ClanMessageEventMacro mailA, ClanMessageEventMacro mailB)
    {
        var deltaTime = mailA.MsgTimeInServer - mailB.MsgTimeInServer;
        if (deltaTime == 0) return 0;
        return deltaTime < 0 ? 1 : -1;
    }

    public static int SortChatByTime(ClanMessageChatMacro mailA, ClanMessageChatMacro mailB)
    {
        var deltaTime = mailA.MsgTimeInServer - mailB.MsgTimeInServer;
        if (deltaTime == 0) return 0;
        return deltaTime < 0 ? 1 : -1;
    }

    /// <summary>
    /// Empties both lists but leaves the last-seen times in Level.MailEventData unchanged, so
    /// entries re-added after a clean only count as new if they are newer than those times.
    /// </summary>
    public void Clean()
    {
        EventList.Clear();
        ChatList.Clear();
    }

    /// <summary>
    /// Maps an operation type to its localized text; JoinIn and JoinInBeinvited share one text, and
    /// any other value, including Chat, returns an empty string.
    /// </summary>
    public static string GetContentByOperationType(int type)
    {
        ClanMailMessageType mailType = (ClanMailMessageType)type;
        switch (mailType)
        {
            case ClanMailMessageType.Leave:
                return Localization.instance.Get("ALLIANCE_MSG_PLAYER_LEFT");
            case ClanMailMessageType.Fire:
                return Localization.instance.Get("ALLIANCE_MSG_PLAYER_BE_KICKED");
            case ClanMailMessageType.JoinIn:
            case ClanMailMessageType.JoinInBeinvited:
                return Localization.instance.Get("ALLIANCE_MSG_PLAYER_JOINED");
            case ClanMailMessageType.RequistHelp:
                return Localization.instance.Get("ALLIANCE_MSG_NEED_REINFORCE");
            case ClanMailMessageType.Appoint:
                return Localization.instance.Get("ALLIANCE_MSG_SET_LEADER");
        }
        return String.Empty;
    }
}

public class MailBoxManager : MonoBehaviour
{
    private static MailBoxManager instance;
    /// <summary>
    /// Request ids are offset by this value to index isRequistBussy, so valid ids run from 300 to
    /// 399; id 301 uses slot 1.
    /// </summary>
    private const int MessageOff = 300;

    /// <summary>
    /// Links a sent request id to the message type whose arrival releases it in OnReceivedMsg.
    /// </summary>
    private class ReturnMsgIdRequistMsgIdPare
    {
        public int RequistId;
        public int ReturnId;

        public ReturnMsgIdRequistMsgIdPare(int requistId, int returnId)
        {
            RequistId = requistId;
            ReturnId = returnId;
        }
    }

    /// <summary>
    /// Result codes of RequistJoinClan, checked in this order: already in a clan, then a join
    /// already pending.
    /// </summary>
    public enum RquistJoinClanErrorCode
    {
        requistSuccess = 1,
        alreadyInSomeClan = 2,
        isRequisting = 3,
    }

    /// <summary>
    /// Gates the DebugLog calls in this class; it is false and nothing shown sets it.
    /// </summary>
    private bool enableLog =false;

    public bool IsDataPrepare = false;

    /// <summary>
    /// Holds at most one invite per SourcePlayerId: a newer invite from the same player replaces
    /// the older one. Cleared on leaving or joining a clan.
    /// </summary>
    public List<InvitedMessageMacro> InvitedMessageList = new List<InvitedMessageMacro>();

    /// <summary>
    /// Filled from GC_CLAN_LIST replies; RequestGetClanList records the search type in it before
    /// sending.
    /// </summary>
    public ClanSearchBuffer clanSearchBuffer = new ClanSearchBuffer();

    public ClanInfoMacro clanInfoBuffer = new ClanInfoMacro();

    /// <summary>
    /// Created in init, so it exists once Instance has been read at least once.
    /// </summary>
    public MailBoxBase ClanEventBox;

    /// <summary>
    /// Holds the info sent by the last ModifyClan; it is applied locally only when simple message
    /// 318 reports error code 0.
    /// </summary>
    private ClanInfoMacro _clanModified;

    /// <summary>
    /// One busy flag per request id, indexed by id minus MessageOff. Ids outside 300 to 399 throw
    /// IndexOutOfRangeException.
    /// </summary>
    private bool[] isRequistBussy = new bool[100];
    /// <summary>
    /// Pending requests, searched in insertion order; only the first pair matching a reply is
    /// released per message.
    /// </summary>
    private List<ReturnMsgIdRequistMsgIdPare> ReturnMsgIdRequistMsgIdPareList = new List<ReturnMsgIdRequistMsgIdPare>();

    private static GameObject s_object;

    /// <summary>
    /// 目前是否发给服了创建联盟消息并且还没返回
    /// </summary>
    private bool _isBusszyOnCreateClan;
    /// <summary>
    /// Set by RequistJoinClan and cleared whenever GC_SELF_CLAN_INFO arrives.
    /// </summary>
    private bool _isWaitJoin;
    /// <summary>
    /// Records the target of the most recent Donate call.
    /// </summary>
    private static long lastDonateToPlayerId = -1;

    /// <summary>
    /// Marks msgId busy until a message of type returnMsgId arrives or a simple error message names
    /// msgId. A second call before the reply logs an error but still goes ahead, adding another
    /// pair for the same slot.
    /// </summary>
    public void SetRequistBussy(int msgId, int returnMsgId)
    {
        if (isRequistBussy[msgId - MessageOff])
        {
            Debug.LogError("error, already set MsgId " + (msgId) + " waiting for server message, can't set it's bussy again");
        }
        isRequistBussy[msgId - MessageOff] = true;
        ReturnMsgIdRequistMsgIdPareList.Add(new ReturnMsgIdRequistMsgIdPare(msgId, returnMsgId));
    }

    /// <summary>
    /// The chat, leave, join and clan-operation busy checks all read slot 301, so any pending
    /// request sent under id 301 makes all of them report busy.
    /// </summary>
    public bool IsRequistBussy(int msgId)
    {
        return isRequistBussy[msgId - MessageOff];
    }

    /// <summary>
    /// Resets the mailbox and pending pairs, but not the isRequistBussy flags.
    /// </summary>
    public void init()
    {
        ClanEventBox = new MailBoxBase();
        ReturnMsgIdRequistMsgIdPareList.Clear();
    }

    /// <summary>
    /// Lazily creates a persistent GameObject hosting the component and initialises it, so callers
    /// never have to set it up in a scene.
    /// </summary>
    public static MailBoxManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("_MailBoxManager");
                instance = obj.AddComponent<MailBoxManager>();
                s_object = obj;
                DontDestroyOnLoad(obj);
                instance.init();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every incoming clan message passes through here: pending-request release first, then
    /// handling by type, then a success notice for the released request.
    /// </summary>
    public void OnReceivedMsg(short type, IInGameMessage msg)
    {
        // Stays -1 when no pending pair waits for this type; the loop breaks right after removing
        // the match, so the list is not walked again after it changes.
        int finishedMessageId = -1;
        foreach (var miscmsg in ReturnMsgIdRequistMsgIdPareList)
        {
            if (miscmsg.ReturnId == type)
            {
                isRequistBussy[miscmsg.RequistId - MessageOff] = false;
                ReturnMsgIdRequistMsgIdPareList.Remove(miscmsg);
                finishedMessageId = miscmsg.RequistId;
                break;
            }
        }

        switch (type)
        {
            //收到群组聊天信息返回
            case MessageType.GC_CLAN_MESSAGE:
                {
                    GcClanMessage msgFromServer = msg as GcClanMessage;
                    // Only entries AddChat reports as newer than the last-seen time raise the chat
                    // badge count; duplicates and older ones are kept out of it.
                    if (msgFromServer.ChatMessage != null)
                    {
                        int newMsgCount = 0;
                        foreach (ClanMessageChatMacro marco in msgFromServer.ChatMessage)
                        {
                            newMsgCount = ClanEventBox.AddChat(marco) ? newMsgCount + 1 : newMsgCount;
                        }
                        ClanEventBox.SortAndClipChat();
                        ViewMsgCenter.AddCountToType(ViewMsgCenter.StateType.ClanChat, newMsgCount);
                    }
                    if (msgFromServer.EventMessage != null)
                    {
                        int newMsgCount = 0;
                        foreach (ClanMessageEventMacro marco in msgFromServer.EventMessage)
                        {
                            newMsgCount = ClanEventBox.AddEvent(marco) ? newMsgCount + 1 : newMsgCount;
                        }
                        ClanEventBox.SortAndClipEvent();
                        ViewMsgCenter.AddCountToType(ViewMsgCenter.StateType.ClanEvent, newMsgCount);
                    }
                    // Sent even when the message carried neither chat nor events.
                    UIClanMsg.SendUIClanMsg(MsgUIClanDefine.ClanMsgRefreshed);
                }
                break;

            //来自服务器发送列表的操作消息
            case MessageType.GC_CLAN_OPERATION_RESULT:
                {
                    Debug.Log(msg);
                    GcClanOperationResult operation  = msg as GcClanOperationResult;
                    // Any operation result clears the join-in-progress flag, which lets
                    // RequistJoinClan send again.
                    Level.Instance.PlayerRole.ClanManager.IsRequistingJoinInNow = false;
                    var operationResult = new UIClanMsg.OperationResult
                    {
                        Operation = (ClanMailMessageType)operation.OpertionType,
                        Result = operation.Result == 1
                    };
                    UIClanMsg.SendUIClanMsg(MsgUIClanDefine.OperationResult,operationResult);
                    // Operation types not listed here throw ArgumentOutOfRangeException after the
                    // UI has already been sent the result.
                    switch (operationResult.Operation)
                    {
                        case ClanMailMessageType.Chat:
                            break;
                        case ClanMailMessageType.Leave:
                            //Leave,change context to "no alliance"
                            Level.Instance.PlayerRole.ClanManager.Reset();
                            ClanEventBox.Clean();
                            InvitedMessageList.Clear();
                            UIManager.Instance.GotoView(typeof(ViewInterface), false);
                            LoadManager.Instance.StopLoadingAnim();
                            Level.Instance.PlayerRole.AllianceCenter.ChangeAlliance();
                            MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onClanStatusChanges));
                            ViewMsgCenter.SetCleanByType(ViewMsgCenter.StateType.ClanChat);
                            ViewMsgCenter.SetCleanByType(ViewMsgCenter.StateType.ClanEvent);
                            break;
                        case ClanMailMessageType.JoinIn:
                        case ClanMailMessageType.JoinInBeinvited:
                            //join,begin to refresh context
                            InvitedMessageList.Clear();
                            LoadManager.Instance.StopLoadingAnim();
                            break;
                        case ClanMailMessageType.RequistHelp:
                            //requist help,server will send a mail,client don't need to do anything
                            break;
                        case ClanMailMessageType.Fire:
                            break;
                        case ClanMailMessageType.Appoint:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                break;

            //组队信息
            case MessageType.GC_SELF_CLAN_INFO:
                {
                    // Read before UpdateClanInfo so that it reflects whether the player had a clan
                    // before this message.
                    bool oldState = Level.Instance.PlayerRole.ClanManager.HasClan();
                    GcSelfClanInfo gc = msg as GcSelfClanInfo;
                    Level.Instance.PlayerRole.ClanManager.UpdateClanInfo(gc.ClanInfo,true);
                    Level.Instance.PlayerRole.ClanManager.RefreshMembers(gc.PlayerList);
                    // The mailbox is rebuilt from this message alone. Because the last-seen times
                    // are kept, only entries newer than those times count toward the badges.
                    ClanEventBox.Clean();
                    if (gc.ChatMessage != null)
                    {
                        int newMsgCount = 0;
                        foreach (ClanMessageChatMacro marco in gc.ChatMessage)
                        {
                            newMsgCount = ClanEventBox.AddChat(marco) ? newMsgCount + 1 : newMsgCount;
                        }
                        ClanEventBox.SortAndClipChat();
                        // Badges are raised only when the player was already in a clan, so a fresh
                        // join or create does not count its backlog as unread.
                        if (oldState)
                            ViewMsgCenter.AddCountToType(ViewMsgCenter.StateType.ClanChat, newMsgCount);

                    }
                    if (gc.EventMessage != null)
                    {
                        int newMsgCount = 0;
                        foreach (ClanMessageEventMacro marco in gc.EventMessage)
                        {
                            newMsgCount = ClanEventBox.AddEvent(marco) ? newMsgCount + 1 : newMsgCount;
                        }
                        ClanEventBox.SortAndClipEvent();
                        if (oldState)
                            ViewMsgCenter.AddCountToType(ViewMsgCenter.StateType.ClanEvent, newMsgCount);

                    }
                    Level.Instance.PlayerRole.ClanManager.RefreshMailDonateInfo();
                    if (enableLog)
                        DebugLog.Log("my clan Id is: " + gc.ClanInfo.ClanId);
                    //消息池flush
                    NetMessageCenter.Instance.Flush();
                    if (!oldState)
                    {//不在联盟中时Server发来联盟数据，说明没联盟加入成功了
                        // Only a CreateClan call leaves this flag set, so joining by request or
                        // invite does not raise the CreateClan UI message.
                        if (_isBusszyOnCreateClan)
                        {
                            UIClanMsg.SendUIClanMsg(MsgUIClanDefine.CreateClan);
                        }
                        if (null != Level.Instance.PlayerRole.AllianceCenter)
                        {
                            Level.Instance.PlayerRole.AllianceCenter.ChangeAlliance();
                        }
                    }
                    // Both wait flags are cleared on every clan info message, whether the player
                    // had a clan before or not.
                    _isWaitJoin = false;
                    _isBusszyOnCreateClan = false;
                }
                break;

            //刷新组队内成员信息
            case MessageType.GC_CLAN_MEMBER_INFO_UPDATED:
                {
                    GcClanMemberInfoUpdated gcmember = msg as GcClanMemberInfoUpdated;
                    foreach (PlayerInfoMacro info in gcmember.PlayerList)
                    {
                        Level.Instance.PlayerRole.ClanManager.UpdateMemberInfo(info);
                    }
                    UIClanMsg.SendUIClanMsg(MsgUIClanDefine.ClanMsgRefreshed);
                }
                break;

            //捐兵信息
            case MessageType.GC_DONATE_STATE:
                {
                    GcDonateState gcd = msg as GcDonateState;
                    // Returning here also skips the completion notice at the end of the method.
                    if (gcd.Donate == null)
                        return;
                    Level.Instance.PlayerRole.ClanManager.RefreshDonateInfo(gcd);
                }
                break;

            //配兵结果
            case MessageType.GC_DONATE_RESULT:
                {
                    GcDonateResult gcd = msg as GcDonateResult;
                    if (gcd.Result)
                    {
                        //Gc Cultivation Info
                        Level.Instance.PlayerRole.CampManager.SyncTroopFromServer(gcd.TroopTypeList);
                        //Send data to Achievement
                        int Capacity = 0;
                        // Each donated troop count is added to the stored achievement total, and
                        // Capacity adds count times troop space. Example: 3 troops of a type that
                        // takes 5 space add 3 to DonateCount and 15 to Capacity.
                        LocalDataMap localData = (LocalDataMap)RMS.Instance.GetRecord(RecordDataType.MapLocalData);
                        foreach (var item in gcd.TroopList.Keys)
                        {
                            int count = gcd.TroopList[item];
                            localData.achievementData.DonateCount += count;
                            Capacity += ClanManager.GetSpaceOfTroopByType(item) * count;
                        }

                        MsgCenter.GUICenter.SendMsg(new MsgQuest(MsgQuestDefine.Assist, gcd.TroopList));
                        string eventId = "Alliance_Reinforce";
                        var eventValues = new Dictionary<string,string>();
                        eventValues.Add("Capacity", Capacity.ToString());
                        NativeBridges.LogEventWithParam(eventId, eventValues);
                        AchievementManager.Instance.TriggerAchievement(AutoGenerate.Type.TriggerType.Donate, localData.achievementData.DonateCount, "Any");
                        LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("DONATE_SUCCESS"), Color.white, true, 0f);
                    }
                    else
                    {
                        LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("DONATE_FAILED"), LeTextAnimatorManager.Red, false, 0f);
                    }
                    // Runs after both success and failure, removing donate entries that are
                    // already full.
                    ClanEventBox.RefreshDonateMail();
                    UIClanMsg.SendUIClanMsg(MsgUIClanDefine.ClanMsgRefreshed);
                }
                break;

            //组队邀请列表
            case MessageType.GC_INVITED_MESSAGE_LIST:
                {
                    GcInvitedMessageList gc = msg as GcInvitedMessageList;
                    // A null list returns early and skips the completion notice at the end of the
                    // method.
                    if (gc.MessageList == null)
                        return;

                    foreach (InvitedMessageMacro marco in gc.MessageList)
                    {
                        // Reset for each invite, so it is 1 only for a sender not yet in the list;
                        // the badge update and refresh are sent once per invite.
                        int msgCount = 0;
                        var findResult =
                            InvitedMessageList.FindIndex(
                                item =>
                                item.SourcePlayerId == marco.SourcePlayerId);
                        if (findResult == -1)
                        {
                            InvitedMessageList.Add(marco);
                            msgCount++;
                        }
                        else
                        {
                            InvitedMessageList[findResult] = marco;
                        }
                        // tip count ++
                        ViewMsgCenter.AddCountToType(ViewMsgCenter.StateType.Invite, msgCount);
                        UIClanMsg.SendUIClanMsg(MsgUIClanDefine.ClanMsgRefreshed);
                    }
                }
                break;

            //查询军团列表返回消息
            case MessageType.GC_CLAN_LIST:
                {
                    clanSearchBuffer.RefreshResult((GcClanList)msg);
                }
                break;
            //捐兵的回应消息，客户端弹提示
            case MessageType.GC_BE_DONATED:
                {
                    GcBeDonated gc = msg as GcBeDonated;
                    // Returns early without touching the event list or sending the final notice.
                    if (gc.TroopTypeList == null)
                        return;

                    if (enableLog)
                        DebugLog.Log("be donate: ");
                    int spaceNeeded = 0;
                    foreach (AllianceTroopMacro marco in gc.TroopTypeList)
                    {
                        if (enableLog) DebugLog.Log("be donate: troop " + marco.Type + ", num " + marco.Num + ", level " + marco.Level);
                        Level.Instance.PlayerRole.ClanManager.AddSoldierByMail(marco);
                        // Sums space as troop space times count over all received troops; this
                        // total, not the troop count, is written to the event.
                        spaceNeeded += ClanManager.GetSpaceOfTroopByType(marco.Type)*marco.Num;
                    }
                    // Only the first type 4 event whose source is the local player gets the new
                    // CurCount; later ones stay as they were.
                    foreach (var eventEntry in ClanEventBox.EventList)
                    {
                        if (eventEntry.SourcePlayerId == MapDataCollection.PlayerId && eventEntry.OpertionType == 4)
                        {
                            eventEntry.CurCount = spaceNeeded;
                            break;
                        }
                    }
                    UIClanMsg.SendUIClanMsg(MsgUIClanDefine.ClanMsgRefreshed);
                }
                break;

            //组队受到错误码
            case MessageType.GC_SIMPLE_MESSAGE:
                {
                    GcSimpleMessage gc = (GcSimpleMessage)msg;
                    // Id 310 is handled as a failed clan creation whatever the error code, and 318
                    // as the answer to a ModifyClan request, with error code 0 meaning success.
                    if (gc.CgMessageId == 310)
                    {
                        _isBusszyOnCreateClan = false;
                        LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_ALLIANCE_CREATION_FAILED"), LeTextAnimatorManager.Red, false, 0f);
                    }
                    else if (gc.CgMessageId == 318)
                    {
                        if (gc.Erroecode == 0)
                        {
                            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_ALLIANCE_MODIFY_SUCCESSFUL"), Color.white, false, 0f);
                            // Applies the info kept by ModifyClan, since this message carries none
                            // itself.
                            Level.Instance.PlayerRole.ClanManager.UpdateClanInfo(_clanModified, true);
                            Level.Instance.PlayerRole.AllianceCenter.ChangeAlliance();
                        }
                        else
                        {
                            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_ALLIANCE_MODIFY_FAILED"), LeTextAnimatorManager.Red, false, 0f);
      
                        }
                    }
                    // The warning box and the failure notice are shown only when NetMessageCenter
                    // logging is on; the busy release below runs either way.
                    if (NetMessageCenter.enableLog && gc.Erroecode != 0)
                    {
                        DebugLog.Log("error on received " + gc.CgMessageId + " 's gc msg, errorcode is: " + gc.Erroecode);
                        MessageBoxManager.Instance.OpenMessageBoxOkCancel("Warning!",
                            "error on received " + gc.CgMessageId + " 's gc msg, errorcode is: " + gc.Erroecode, "OK", string.Empty, null,
                            1, MessageBoxManager.MessageBoxType.OkCancel);

                        MsgCenter.GUICenter.SendMsg(new MsgUIOperationResult(MsgUIDefine.onNetOperationResult, gc.CgMessageId, gc.Erroecode));
                    }
                    if (gc.Erroecode != 0)
                    {
                        // Releases the pending request whose request id equals the failed
                        // request id.
                        foreach (var miscmsg in ReturnMsgIdRequistMsgIdPareList)
                        {
                            if (miscmsg.RequistId == gc.CgMessageId)
                            {
                                isRequistBussy[miscmsg.RequistId - MessageOff] = false;
                                ReturnMsgIdRequistMsgIdPareList.Remove(miscmsg);
                                break;
                            }
                        }
                    }
                }
                break;

            default:
                // Types not handled above are passed on to the network message center.
                MsgCenter.NetworkCenter.SendMsg(new MsgNetwork((short)MsgInternalDefine.Network, msg));
                break;
        }

        // Reports success with error code 0 for a request released at the top of this method,
        // except when the incoming type is 121. A failed request released in the simple-message
        // branch does not reach this, because its id was never matched here.
        if (type != 121 &&
            finishedMessageId > 0)
        {
            MsgCenter.GUICenter.SendMsg(new MsgUIOperationResult(MsgUIDefine.onNetOperationResult, finishedMessageId, 0));
        }

    }

    /// <summary>
    /// Sends only when the player has a clan. Marks id 301 busy until a message of type 303
    /// arrives.
    /// </summary>
    public void Chat(string str)
    {
        if (!Level.Instance.PlayerRole.ClanManager.HasClan())
            return;
        CgClanOperation msg = new CgClanOperation();
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.ChatText = str;
        msg.OpertionType = 1;
        NetMessageCenter.Instance.SendMessageImmediately(msg);
        SetRequistBussy(301, 303);
    }

    public bool IsBussyOnChat()
    {
        return IsRequistBussy(301);
    }

    /// <summary>
    /// Uses request id 301 like chat, but waits for type 302, and forces a heartbeat refresh after
    /// sending.
    /// </summary>
    public void RequistDonate()
    {
        if (!Level.Instance.PlayerRole.ClanManager.HasClan())
            return;
        CgClanOperation msg = new CgClanOperation();
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.OpertionType = 4;
        NetMessageCenter.Instance.SendMessageImmediately(msg);
        SetRequistBussy(301, 302);

        PlayerNetStateManager.ForceRefreshByHeartbeat();
    }

    /// <summary>
    /// Does nothing without a clan; the local reset happens only when the Leave operation result
    /// comes back.
    /// </summary>
    public void LeaveClan()
    {
        if (!Level.Instance.PlayerRole.ClanManager.HasClan())
            return;
        CgClanOperation msg = new CgClanOperation();
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.OpertionType = 2;
        NetMessageCenter.Instance.SendMessageImmediately(msg);
        SetRequistBussy(301, 302);
    }

    public bool IsBussyOnLeaveClan()
    {
        return IsRequistBussy(301);
    }

    /// <summary>
    /// Requires manager rights; sent without busy tracking, so repeated calls are not blocked.
    /// </summary>
    public void KickPlayer(long playerId)
    {
        if (!Level.Instance.PlayerRole.ClanManager.IsPlayerBeManager())
            return;
        CgClanOperation msg = new CgClanOperation();
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.OpertionType = 6;
        msg.OperatedId = playerId;
        NetMessageCenter.Instance.SendMessageImmediately(msg);
    }

    public void SetToLeader(long playerId)
    {
        if (!Level.Instance.PlayerRole.ClanManager.IsPlayerBeManager())
            return;
        CgClanOperation msg = new CgClanOperation();
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.OpertionType = 7;
        msg.OperatedId = playerId;
        NetMessageCenter.Instance.SendMessageImmediately(msg);
    }

    /// <summary>
    /// Refuses to send while the player is in a clan or while an earlier join is pending. The
    /// pending flag set here is cleared by the next GC_CLAN_OPERATION_RESULT.
    /// </summary>
    public RquistJoinClanErrorCode RequistJoinClan(long clanId, bool isInvited)
    {
        if (Level.Instance.PlayerRole.ClanManager.HasClan())
            return RquistJoinClanErrorCode.alreadyInSomeClan;
        if (Level.Instance.PlayerRole.ClanManager.IsRequistingJoinInNow)
            return RquistJoinClanErrorCode.isRequisting;
        // The operation type tells the server whether the join answers an invite.
        ClanMailMessageType type = isInvited ? ClanMailMessageType.JoinInBeinvited : ClanMailMessageType.JoinIn;
        CgClanOperation msg = new CgClanOperation();
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.OpertionType = (byte)type;
        msg.AllianceId = clanId;
        NetMessageCenter.Instance.SendMessageImmediately(msg);
        if (enableLog) DebugLog.Log(msg.AllianceId + " " + msg.OpertionType);
        Level.Instance.PlayerRole.ClanManager.IsRequistingJoinInNow = true;
        SetRequistBussy(301, 302);

        _isWaitJoin = true;

        return RquistJoinClanErrorCode.requistSuccess;
    }

    public bool IsBussyOnJoinClan()
    {
        return IsRequistBussy(301);
    }
    public bool IsBussyOnClanOperation()
    {
        return IsRequistBussy(301);
    }

    /// <summary>
    /// Counts repeated troop types into a type-to-count map; for example, [3, 3, 5] becomes {3: 2,
    /// 5: 1}. A null or empty list sends nothing. The level is saved to the server before the
    /// request is built.
    /// </summary>
    public void Donate(long targetPlayerId, int[] troopTypeList, MsgTools.DelOnMsgResponse sucessDel)
    {
        if (troopTypeList == null || troopTypeList.Length == 0)
            return;
        Level.Instance.LevelSave2Server();
        CgDonate msg = new CgDonate();
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.TargetPlayerId = targetPlayerId;
        msg.TroopTypeList = new Dictionary<int, int>();
        for (int i = 0; i < troopTypeList.Length; i++)
        {
            if (msg.TroopTypeList.ContainsKey(troopTypeList[i]))
                msg.TroopTypeList[troopTypeList[i]]++;
            else
            {
                msg.TroopTypeList[troopTypeList[i]] = 1;
            }
        }

        // The loading animation started here is not stopped in this method; the response goes to
        // sucessDel through MsgTools rather than through the busy-flag table.
        LoadManager.Instance.PlayLoadingAnim();
        MsgTools.Instance.SendMsgAndWaitResponse(msg, sucessDel, -1, null);
        
        PlayerNetStateManager.ForceRefreshByHeartbeat();
        lastDonateToPlayerId = targetPlayerId;
    }

    /// <summary>
    /// Both a clan and manager rights are required.
    /// </summary>
    public void InviteJoinClan(long targetPlayerId)
    {
        if (!Level.Instance.PlayerRole.ClanManager.HasClan())
            return;
        if (!Level.Instance.PlayerRole.ClanManager.IsPlayerBeManager())
            return;
        CgInviteJoinClan msg = new CgInviteJoinClan();
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.TargetPlayerId = targetPlayerId;
        NetMessageCenter.Instance.SendMessageImmediately(msg);
    }

    /// <summary>
    /// The flag set after sending makes the next GC_SELF_CLAN_INFO raise the CreateClan UI message;
    /// simple message 310 clears it.
    /// </summary>
    public void CreateClan(ClanInfoMacro info)
    {
        if (Level.Instance.PlayerRole.ClanManager.HasClan())
            return;
        CgCreateClan msg = new CgCreateClan();
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.ClanInfo = info;
        NetMessageCenter.Instance.SendMessageImmediately(msg);
        _isBusszyOnCreateClan = true;
    }

    /// <summary>
    /// Keeps the info so it can be applied once the server confirms the change with simple message
    /// 318.
    /// </summary>
    public void ModifyClan(ClanInfoMacro info)
    {
        if (!Level.Instance.PlayerRole.ClanManager.HasClan())
            return;
        if (!Level.Instance.PlayerRole.ClanManager.IsPlayerBeManager())
            return;
        CgModifyClan msg = new CgModifyClan();
        msg.PlayerId = MapDataCollection.PlayerId;
        msg.ClanInfo = info;
        _clanModified = info;
        NetMessageCenter.Instance.SendMessageImmediately(msg);
    }

    /// <summary>
    /// Queued with AddMessage instead of SendMessageImmediately, unlike the other requests here.
    /// </summary>
    public void RefeshClanMailBox()
    {
        CgGetClanMessage msg = new CgGetClanMessage();
        msg.PlayerId = MapDataCollection.PlayerId;
        NetMessageCenter.Instance.AddMessage(msg);
    }

    public void RequestGetClanList(string clanName,MsgTools.DelOnMsgResponse delResponse)
    {
        CgGetClanList msg = new CgGetClanList();
        // An empty or null name sends search type 1, any other name type 0; the buffer records the
        // same type so the reply can be read against it.
        msg.SearchType = (string.IsNullOrEmpty(clanName)) ? (byte)1 : (byte)0;
        msg.ClanName = clanName;
        msg.PlayerId = MapDataCollection.PlayerId;
        clanSearchBuffer.SetLastSearchType((ClanSearchBuffer.SearchPlayerType)msg.SearchType);

        MsgTools.Instance.SendMsgAndWaitResponse(msg, delResponse, -1, null);
    }
}
