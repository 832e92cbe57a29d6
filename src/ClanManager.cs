/*
 * Tracks the local player's clan on the client: whether they are in a clan, the clan record, the
 * member list and its leader, the open troop-donation requests, and the troops received from
 * clanmates. Other code pushes state in through UpdateClanInfo, RefreshMembers, UpdateMemberInfo,
 * RefreshDonateInfo and AddSoldierByMail. The getters and Can* checks read that state back for UI
 * decisions. OnMsg and OnNetworkMessage react to UI clan messages and network updates only after
 * RegisterListener has been called, and UnRegisterListener detaches both again. When the server
 * reports that the player has no alliance, Reset is called through the level's player role.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Message;

public class ClanManager
{
    public const int MAX_DESCRIPTION_CHAR = 50;
    public const int MAX_CHAT_MESSAGE_CHAR = 50;
    public const int TIME_REQUEST_HELP_CD = 1200;//示例为20分钟
    public const int MaxPlayerCount = 50;
 
    /// <summary>
    /// Gates the optional Debug output in Reset, RefreshMailDonateInfo and RefreshDonateInfo; the
    /// troop methods and some handlers log regardless of this flag.
    /// </summary>
    private bool _enableLog = false;

    //---------------对外数据--------------------
    public bool IsRequistingJoinInNow = false;//标识当前是否正在申请加入联盟

    #region private fields

    /// <summary>
    /// Values are cast straight from the server's int; the JoinCondation getter yields 0 when there
    /// is no clan record, which matches none of these members.
    /// </summary>
    public enum JoinInCondation
    {
        free = 1,//自由
        fame = 2,//声望
        invite = 3,//邀请
        closed = 4,//关闭
    }
   
    /// <summary>
    /// Stays -1 until UpdateClanMemberInfo sees a member flagged IsManager == 1, and Reset puts it
    /// back to -1.
    /// </summary>
    long _managerId = -1;
    private bool isManager = false;
    /// <summary>
    /// Only UpdateClanInfo and Reset change this flag; the clan getters below look at clanInfoData
    /// instead, so the two can disagree.
    /// </summary>
    private bool hasClan = false;

    /// <summary>
    /// Holds at most one entry per TargetPlayerId after RefreshDonateInfo merges server updates;
    /// entries whose donations are full are dropped there.
    /// </summary>
    public readonly List<Message.DonateMacro> DonateInfoList = new List<DonateMacro>();

    /// <summary>
    /// Cooldown before the player may ask for troops again; set from the server's RemainTime in
    /// RefreshDonateInfo and from TIME_REQUEST_HELP_CD after a successful help request.
    /// </summary>
    public readonly TimerManager.Timer TimeToRequestHelp = new TimerManager.Timer(0);
    /// <summary>
    /// Received troops, merged so each type and level pair has one entry; RefreshDonatCount derives
    /// CurrentDonateCount from it.
    /// </summary>
    public readonly List<DropedTroopInfo> soldierInfoList = new List<DropedTroopInfo>();
    #endregion

    #region public members

    /// <summary>
    /// 联盟成员
    /// </summary>
    public List<PlayerInfoMacro> Members = new List<PlayerInfoMacro>();

    /// <summary>
    /// Null when the player has no clan record; every clan getter below falls back to a default in
    /// that case.
    /// </summary>
    public ClanInfoMacro clanInfoData;
    #endregion

    #region getter
    /// <summary>
    /// Builds the sprite name from the icon number, e.g. icon 3 gives "ClanIcon_3".
    /// </summary>
    public static string GetClanIconNameByType(int icon)
    {
        return "ClanIcon_" + icon;
    }
    /// <summary>
    /// Values outside 1 to 4 hit the default branch and return an empty string.
    /// </summary>
    public static string GetJoinTypeString(int condition)
    {
        JoinInCondation joincondition = (JoinInCondation)condition;
        string result = string.Empty;
        switch (joincondition)
        {
            case JoinInCondation.free:
                result = Localization.instance.Get("ALLIANCE_FREE");
                break;
            case JoinInCondation.fame:
                result = Localization.instance.Get("ALLIANCE_FREE");
                break;
            case JoinInCondation.invite:
                result = Localization.instance.Get("ALLIANCE_INVITE");
                break;
            case JoinInCondation.closed:
                result = Localization.instance.Get("ALLIANCE_CLOSE");
                break;
            default:
                break;
        }
        return result;
    }
    /// <summary>
    /// Rejects when the player already has a clan, has no AllianceCenter built, the clan is
    /// invite-only or closed, or its fame gate is not met. Example: a fame clan with FameToJoin 500
    /// rejects a player with 499 fame and accepts one with 500. Condition values outside the enum
    /// pass this check.
    /// </summary>
    public bool CanJoinAlliance(ClanInfoMacro clan)
    {
        //check clan
        if (HasClan())
        {
            return false;
        }
        if (!HasClanBuilding())
        {
            return false;
        }
        JoinInCondation condition = (JoinInCondation)clan.JoinCondation;
        if (condition == JoinInCondation.invite
            || condition == JoinInCondation.closed
            || (condition == JoinInCondation.fame && Level.Instance.PlayerRole.PlayerFame < clan.FameToJoin))
        {
            return false;
        }

        return true;
    }
    public bool HasClanBuilding()
    {
        return Level.Instance.PlayerRole.AllianceCenter.BuildingLevel > 0;
    }
    /// <summary>
    /// The invite list is shown only to a clanless player who has built the AllianceCenter.
    /// </summary>
    public bool CanSeeInvite()
    {
        return !HasClan() && HasClanBuilding();
    }
    /// <summary>
    /// Unlike CanSeeInvite, this does not check for the AllianceCenter; it only blocks a second
    /// pending request or an existing membership.
    /// </summary>
    public bool CanRequistJoinInClan()
    {
        return !IsRequistingJoinInNow && !hasClan;
    }
    public bool IsPlayerBeManager()
    {
        return isManager;
    }

    public bool HasClan()
    {
        return hasClan;
    }
    /// <summary>
    /// 联盟id
    /// </summary>
    public long ClanId
    {
        get
        {
            // -1 means there is no clan record.
            return clanInfoData == null ? -1 : clanInfoData.ClanId;
        }
    }
    /// <summary>
    /// 联盟名称
    /// </summary>
    public string ClanName
    {
        get
        {
            return clanInfoData == null ? string.Empty : clanInfoData.ClanName;
        }
    }
    public byte ClanIconType
    {
        get
        {
            return clanInfoData == null ? (byte)0 : clanInfoData.ClanIconType;
        }
    }
    public string ClanIconSpriteName { get { return GetClanIconNameByType(ClanIconType); } }
    /// <summary>
    /// 盟主id
    /// </summary>
    public long ManagerId
    {
        get
        {
            return _managerId;
        }
    }
    /// <summary>
    /// 加入联盟类型
    /// </summary>
    public JoinInCondation JoinCondation
    {
        get
        {

            // With no record this yields (JoinInCondation)0, which none of the switch cases in
            // this class handle.
            return (JoinInCondation)(clanInfoData == null ? 0 : clanInfoData.JoinCondation);

        }
    }
    public int FameToJoin
    {
        get
        {
            // -1 signals no record, so callers can tell it apart from a real threshold of 0.
            return clanInfoData == null ? -1 : clanInfoData.FameToJoin;
        }
    }
    public int TotalFame
    {
        get
        {
            return clanInfoData == null ? 0 : clanInfoData.TotalFame;
        }
    }

    public string Description
    {
        get
        {
            return clanInfoData == null ? string.Empty : clanInfoData.Description;
        }
    }


    public bool HasRecievedLoginMs { get; set; }
    #endregion
    #region refresh data

    /// <summary>
    /// Clears the membership state and the donation requests; Members, soldierInfoList,
    /// CurrentDonateCount and the help cooldown are left as they are.
    /// </summary>
    public void Reset()
    {
        if (_enableLog)
            Debug.LogWarning("Reset clan!");
        IsRequistingJoinInNow = false;
        isManager = false;
        hasClan = false;
        _managerId = -1;
        clanInfoData = null;
        DonateInfoList.Clear();
    }

    /// <summary>
    /// Stores the new record every time but broadcasts onClanStatusChanges only when the membership
    /// flag flips: false to true notifies, while true to true with new data does not.
    /// </summary>
    public void UpdateClanInfo(ClanInfoMacro ClanInfo, bool hasclan)
    {
        // Must be computed before hasClan is overwritten on the next lines, or the change would
        // never be detected.
        bool isClanStatusChanged = hasClan != hasclan;
        clanInfoData = ClanInfo;
        hasClan = hasclan;
        if (isClanStatusChanged)
        {
            MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onClanStatusChanges));
        }
    }

    public void RegisterListener()
    {
        MsgCenter.GUICenter.AddListener(OnMsg, MsgInternalDefine.UIClan);
        MsgCenter.NetworkCenter.AddListener(OnNetworkMessage, MsgInternalDefine.Network);
    }
    public void UnRegisterListener()
    {
        MsgCenter.GUICenter.RemoveListener(OnMsg, MsgInternalDefine.UIClan);
        MsgCenter.NetworkCenter.RemoveListener(OnNetworkMessage, MsgInternalDefine.Network);
    }
    /// <summary>
    /// Reacts only to GC_ROLE_INFO_UPDATED; every other network message type is ignored.
    /// </summary>
    void OnNetworkMessage(MsgBase msg)
    {
        if (this == null) return;
        Message.AbstractNetMessage netMessage = msg.msgBody as Message.AbstractNetMessage;
        if (netMessage == null) return;
        switch (netMessage.Type)
        {
            case Message.MessageType.GC_ROLE_INFO_UPDATED:
                Message.GcRoleInfoUpdated updatedMsg = netMessage as Message.GcRoleInfoUpdated;
                // AllianceId 0 while the client still believes it has a clan means the player has
                // left or been removed. The state is then reset through the player role's
                // ClanManager, the AllianceCenter is told, and the UI gets LeaveClan.
                if (updatedMsg.AllianceId == 0 && Level.Instance.PlayerRole.ClanManager.HasClan())
                {
                    Debug.Log(updatedMsg);
                    Level.Instance.PlayerRole.ClanManager.Reset();
                    Level.Instance.PlayerRole.AllianceCenter.ChangeAlliance();
                    UIClanMsg.SendUIClanMsg(MsgUIClanDefine.LeaveClan);
                }
                break;  
        }
    }
    #endregion

    #region process msg
    /// <summary>
    /// Handles clan UI messages after RegisterListener; only CreateClan and OperationResult do
    /// anything.
    /// </summary>
    void OnMsg(MsgBase msg)
    {
        if (this == null) return;
        UIClanMsg umsg = msg as UIClanMsg;
        if (umsg == null) return;
        switch (umsg.msgType)
        {
            case MsgUIClanDefine.CreateClan:
                string desc = Localization.instance.Get("HINT_CLIENT_ALLIANCE_CREATION_SUCCESSFUL");
                LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", desc, Color.white, false, 0);
                // After a clan is created, the code returns to the main view and selects the
                // AllianceCenter building.
                UIManager.Instance.GotoView(typeof(ViewInterface), false);
                MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Select, Level.Instance.PlayerRole.AllianceCenter));
                break;

            case MsgUIClanDefine.OperationResult:
                // The cast assumes every OperationResult message carries an OperationResult body;
                // any other body type throws here.
                UIClanMsg.OperationResult operationResult = (UIClanMsg.OperationResult)umsg.msgBody;
                switch (operationResult.Operation)
                {
                    case ClanMailMessageType.JoinIn:
                    case ClanMailMessageType.JoinInBeinvited:
                        if (operationResult.Result)
                        {
                            string joinDesc = Localization.instance.Get("HINT_CLIENT_ALLIANCE_JOIN_SUCCESSFUL");
                            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", joinDesc, Color.white, false, 0);
                            Dictionary<string, string> eventParams = new Dictionary<string, string>();
                            // Analytics records whether the join came from an invite ("True") or
                            // from a request ("False").
                            eventParams.Add("Invited", operationResult.Operation == ClanMailMessageType.JoinInBeinvited ? "True" : "False");
                            NativeBridges.LogEventWithParam("Alliance_Join", eventParams);
                        }
                        else
                        {
                            LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_ALLIANCE_JOIN_FAILED"), Color.white, false, 0);
                        }
                        break;
                    // On success, only the first request entry that targets the local player gets
                    // the current time stamped on it, and the cooldown restarts.
                    case ClanMailMessageType.RequistHelp:
                        if (operationResult.Result)
                        {
                            foreach (Message.DonateMacro donate in DonateInfoList)
                            {
                                if (donate.TargetPlayerId == MapDataCollection.PlayerId)
                                {
                                    donate.TargetDonateTime = TimerManager.GetSecondFromTodayDateTime();
                                    break;
                                }
                            }
                            TimeToRequestHelp.SetTimer(TIME_REQUEST_HELP_CD);
                        }
                        break;
                    case ClanMailMessageType.Fire:
                    case ClanMailMessageType.Appoint:
                        if (operationResult.Result)
                        {
                            // After a successful fire or appoint, a fresh member list is requested
                            // at once by clan id.
                            Message.CgGetClanMemberList memberListRequest = new Message.CgGetClanMemberList(ClanId, true);
                            NetMessageCenter.Instance.SendMessageImmediately(memberListRequest);
                            Debug.Log(memberListRequest);
                        }
                        break;
                    // The leave event is logged whatever operationResult.Result says.
                    case ClanMailMessageType.Leave:
                        NativeBridges.LogEvent("Alliance_Leave");
                        break;
                }
                break;
        }
    }
    #endregion

    #region donate
    
    /// <summary>
    /// Passes DonateInfoList to the mail box; RefreshDonateInfo uses a true result to add to the
    /// ClanEvent badge.
    /// </summary>
    public bool RefreshMailDonateInfo()
    {
        if (_enableLog)
            Debug.Log("RefreshMailDonateInfo");
        return MailBoxManager.Instance.ClanEventBox.RefreshDonateMail(DonateInfoList);
    }
    /// <summary>
    /// Merges a server delta into DonateInfoList. Example: the list holds A at 2/5; the message has
    /// A at 3/5, B at 0/5 and DeleteList [C]. A is replaced, B is appended, C is removed, and both
    /// found and deleted become true. Entries at max are then pruned, the badge may go up, and
    /// ClanMsgRefreshed is sent.
    /// </summary>
    public void RefreshDonateInfo(Message.GcDonateState msg)
    {
        if (_enableLog)
            Debug.Log("RefreshDonateInfo cd time:" + msg.RemainTime);
        // The cooldown is taken from the message even when no donation entry changes.
        TimeToRequestHelp.SetTimer(msg.RemainTime);
        bool found = false;
        bool deleted = false;
        if (msg.Donate != null)
        {
            if (_enableLog)
                Debug.Log("Refresh Donate, count:" + msg.Donate.Length);
            foreach (var donate in msg.Donate)
            {
                Message.DonateMacro macro = donate;
                int index = DonateInfoList.FindIndex((Message.DonateMacro item) =>
                    {
                        return item.TargetPlayerId == macro.TargetPlayerId;
                    }
                );
                if (index != -1)
                {
                    // An identical entry leaves found false, so an unchanged update triggers no
                    // refresh.
                    if (!IsSameDonateMarco(DonateInfoList[index], macro))
                    {
                        found = true;
                        DonateInfoList[index] = macro;

                    }
                }
                else
                {
                    found = true;
                    DonateInfoList.Add(macro);
                }
            }
        }
        if(msg.DeleteList!=null&&msg.DeleteList.Length>0)
        {
            foreach (var dele in msg.DeleteList)
            {
                long targetId = dele;
                // Set for every listed id, even one that matches no entry, which still forces the
                // refresh below.
                deleted = true;
                DonateInfoList.RemoveAll((item) =>
                    {
                        return item.TargetPlayerId == targetId;
                    });
            }
        }
        if (found || deleted)
        {
            // Only entries whose current count equals the max are dropped; a count above the max
            // is kept.
            DonateInfoList.RemoveAll((item) =>
                    {
                        return item.CurrentDonateCount == item.MaxDonateCount;
                    });
            if (HasClan())
            {
                // RefreshMailDonateInfo runs first, so the mail box is refreshed whenever the
                // player has a clan, even if only deletions happened.
                if (RefreshMailDonateInfo()||deleted)
                {
                    ViewMsgCenter.AddCountToType(ViewMsgCenter.StateType.ClanEvent, 1);
                }
            }
            UIClanMsg.SendUIClanMsg(MsgUIClanDefine.ClanMsgRefreshed);
        }

    }
    /// <summary>
    /// Two entries count as the same when the target, time, max count and current count all match.
    /// </summary>
    static public bool IsSameDonateMarco(Message.DonateMacro lh, Message.DonateMacro rh)
    {
        return lh.TargetPlayerId == rh.TargetPlayerId && lh.TargetDonateTime == rh.TargetDonateTime && lh.MaxDonateCount == rh.MaxDonateCount && lh.CurrentDonateCount == rh.CurrentDonateCount;
    }
    /// <summary>
    /// 是否可以捐兵，是否在冷却时间/是否有空间捐兵
    /// </summary>
    /// <returns></returns>
    public bool CanRequestDonate()
    {
        return IsDonateNotInCd() && GetFreeDonateCapacity() > 0;
    }
    public bool IsDonateNotInCd()
    {
        // The cooldown is over only when the timer reports exactly 0 seconds left.
        return TimeToRequestHelp.RealTimeLeft == 0;
    }
    /// <summary>
    /// Free room is the AllianceCenter's max minus CurrentDonateCount, clamped at zero: a max of 30
    /// with 25 held gives 5, and with 35 held gives 0. A missing role or AllianceCenter gives 0.
    /// </summary>
    public int GetFreeDonateCapacity()
    {
        if(Level.Instance.PlayerRole==null || Level.Instance.PlayerRole.AllianceCenter==null)
        {
            return 0;
        }
        int fullCapacity = Level.Instance.PlayerRole.AllianceCenter.GetMaxDonateCount();
        fullCapacity -= CurrentDonateCount;
        fullCapacity = fullCapacity < 0 ? 0 : fullCapacity;
        return fullCapacity;
    }
    //已添加当前士兵的捐赠数量
    public int CurrentDonateCount { get; set; }
    /// <summary>
    /// Sums housing space times count over entries with a positive number. Two troops of space 2
    /// plus one of space 5 give 9. The sum is stored in CurrentDonateCount and the UI gets
    /// ClanTroopsRefreshed.
    /// </summary>
    public int RefreshDonatCount()
    {
        Debug.Log("RefreshDonatCount");
        int count = 0;
        for (int i = soldierInfoList.Count - 1; i >= 0; i--)
        {
            byte type = soldierInfoList[i].type;
            short num = soldierInfoList[i].number;
            if (num > 0)
            {
                int housingSpace = GetSpaceOfTroopByType(type);
                count += housingSpace * num;
            }
        }
        CurrentDonateCount = count;

        UIClanMsg.SendUIClanMsg(MsgUIClanDefine.ClanTroopsRefreshed);
        return count;
    }
    public static int GetSpaceOfTroopByType(int type)
    {
        // Casts the troop type to the generated TroopName key and reads HousingSpace from that
        // troop's settings.
        return CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((AutoGenerate.Type.TroopName)type).HousingSpace;
    }
    /// <summary>
    /// Adds the mailed count to an existing entry with the same type and level, otherwise appends a
    /// new entry, then recomputes the total.
    /// </summary>
    public void AddSoldierByMail(AllianceTroopMacro troopInfo)
    {
        Debug.LogWarning("add troops:" + troopInfo);
        bool found = false;
        for (int i = 0; i < soldierInfoList.Count; i++)
        {
            if (soldierInfoList[i].type == troopInfo.Type && soldierInfoList[i].lv == troopInfo.Level)
            {
                soldierInfoList[i].number += (byte)troopInfo.Num;
                found = true;
                break;
            }
        }
        if (!found)
        {
            DropedTroopInfo info = new DropedTroopInfo(troopInfo.Type, (byte)troopInfo.Num, troopInfo.Level);
            soldierInfoList.Add(info);
        }
        RefreshDonatCount();
    }
    /// <summary>
    /// Emptying the list and recomputing sets CurrentDonateCount to 0 and notifies the UI.
    /// </summary>
    public void CleanDonatedSoldiers()
    {
        Debug.LogWarning("CleanDonatedSoldiers");
        soldierInfoList.Clear();
        RefreshDonatCount();
    }
    #endregion
    #region member info
    /// <summary>
    /// Replaces the whole member list; a null array leaves it empty. Each member passes through
    /// UpdateClanMemberInfo, so the leader is picked up, but isManager and _managerId keep their
    /// old values if no member is flagged as manager.
    /// </summary>
    public void RefreshMembers(PlayerInfoMacro[] PlayerList)
    {
        Members.Clear();
        if (PlayerList == null)
        {
            return;
        }
        foreach (var info in PlayerList)
        {
            Members.Add(info);
            UpdateClanMemberInfo(info);
        }
    }
    /// <summary>
    /// Removing a member leaves the leader fields untouched, even if the removed player was the
    /// leader.
    /// </summary>
    public void RemoveMember(long playerId)
    {
        Members.RemoveAll((item) =>
            {
                return item.Uid == playerId;
            }
         );
    }
    /// <summary>
    /// Only replaces a member that is already present; an unknown Uid is ignored rather than added.
    /// </summary>
    public void UpdateMemberInfo(PlayerInfoMacro info)
    {
        int index = Members.FindIndex((item) =>
            {
                return item.Uid == info.Uid;
            }
        );
        if (index != -1)
        {
            Members[index] = info;
            UpdateClanMemberInfo(info);
        }
    }
    /// <summary>
    /// Only a member flagged IsManager == 1 changes state; isManager becomes true only when that
    /// leader is the local player.
    /// </summary>
    private void UpdateClanMemberInfo(PlayerInfoMacro info)
    {
        if (info.IsManager == 1)
        {
            isManager = info.Uid == MapDataCollection.PlayerId;
            _managerId = info.Uid;
        }
    }
    #endregion
}
