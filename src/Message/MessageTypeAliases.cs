// Other names the game's callers use for the message codes of Message.MessageType. Each holder
// only repeats codes of MessageType, so a code is still defined in one place.

namespace Message
{
    /// <summary>
    /// Codes of the client's record requests (SceneBuilding).
    /// </summary>
    public sealed class MsgTypeCg
    {
        public const short RequestAllInfo = MessageType.CG_REQUEST_ALL_INFO;
        public const short RemoveRecordData = MessageType.CG_REMOVE_RECORD_DATA;
    }

    /// <summary>
    /// Codes of the notice, activity and ranking messages.
    /// </summary>
    public sealed class MessageId
    {
        public const short CM_CLAIM_CONTINUOUS_LOGIN = MessageType.CG_CLAIM_CONTINUOUS_LOGIN;
        public const short CM_MARK_NOTICE_READ = MessageType.CG_MARK_NOTICE_READ;
        public const short CM_MARK_ACTIVITY_NOTICE_READ = MessageType.CG_MARK_ACTIVITY_NOTICE_READ;
        public const short CM_CLAIM_ACTIVITY_BONUS = MessageType.CG_CLAIM_ACTIVITY_BONUS;
        public const short GC_PLAYER_RANKINGS = MessageType.GC_PLAYER_RANKINGS;
        public const short GC_ALLIANCE_RANKINGS = MessageType.GC_ALLIANCE_RANKINGS;
        public const short GC_ACTIVITY_PLAYER_RANKINGS = MessageType.GC_ACTIVITY_PLAYER_RANKINGS;
        public const short GC_DYNAMIC_RANK_INFO = MessageType.GC_DYNAMIC_RANK_INFO;
    }

    public sealed class MessageID
    {
        public const short CG_RECORD_SUNDRY = MessageType.CG_RECORD_SUNDRY;
        public const short CgSkipTutorialID = MessageType.CG_SKIP_TUTORIAL;
    }

    public sealed class MessageIdentifier
    {
        public const short CgSkipTutorialId = MessageType.CG_SKIP_TUTORIAL;
    }

    public sealed class NetModuleList
    {
        public const short Gc_BuyShieldResult = MessageType.GC_BUY_SHIELD_RESULT;
    }

    /// <summary>
    /// Codes of the server's buff, special activity and VIP messages.
    /// </summary>
    public sealed class ServerMessage
    {
        public const short SCGameBuffer = MessageType.GC_ALL_BUFF_LIST;
        public const short SCGameBufferUpdated = MessageType.GC_BUFF_UPDATED_LIST;
        public const short SCUpdateSpecialActivity1 = MessageType.GC_UPDATE_SPECIAL_ACTIVITY1;
        public const short SCFinishSpecialActivity1 = MessageType.GC_REMOVE_SPECIAL_ACTIVITY1;
        public const short SCClaimSpecialActivity1Result = MessageType.GC_CLAIM_SPECIAL_ACTIVITY1_RESULT;
        public const short SCItemInfo = MessageType.GC_VIP_INFO;
    }
}

namespace MessageDefine
{
    /// <summary>
    /// Login codes under the names Level uses.
    /// </summary>
    public sealed class MessageType
    {
        public const short LOGIN_BY_TOKEN = Message.MessageType.CG_LOGIN_BY_TOKEN;
        public const short REQUEST_ALL_INFO = Message.MessageType.CG_REQUEST_ALL_INFO;
    }
}

namespace AutoGenerate.Type
{
    /// <summary>
    /// Quest message codes under the names QuestManager uses.
    /// </summary>
    public sealed class Opcode
    {
        public const short GcAllQuestList = Message.MessageType.GC_ALL_QUEST_LIST;
        public const short GcAllActivityQuestList = Message.MessageType.GC_ALL_ACTIVITY_QUEST_LIST;
        public const short GcQuestUpdatedList = Message.MessageType.GC_QUEST_UPDATED_LIST;
        public const short GcActivityQuestUpdatedList = Message.MessageType.GC_ACTIVITY_QUEST_UPDATED_LIST;
    }
}
