/*
 * Declares shared enums, interfaces and a message handler delegate. Message codes are sorted by a
 * MsgInternalDefine category, and each Msg* code set starts at its own hundred, from 100 for
 * building to 700 for unit, so values from different sets never coincide. The interfaces cover
 * record persistence, platform request results, tile ownership and actor movement.
 */
using UnityEngine;

public enum AffectReason
{
    activity = 1,
    vip = 2,
}

interface AnimationInterface
{
    tk2dAnimatedSprite animatedSprite { get; set; }
    AnimationRecord animationRecord { get; set; }
}

enum BuildingMapTrunkType
{
    Building = 1,
    Sundry = 2,
}

public enum ClanMailMessageType
{
    Chat = 1,//投递的是聊天信息
    Leave = 2,//离开了联盟
    JoinIn = 3,//来自自己的加入联盟的申请
    RequistHelp = 4,//来自联盟成员的请求帮助
    JoinInBeinvited = 5,//联盟的邀请
    Fire = 6,
    Appoint = 7,
    DonateLog = 8,//捐献别人的兵
}

public enum DebugFilter
{
    all = 0,
    ui = 1,
    gameplay = 2,
    msg = 3,
}

public enum EnumPlatformError
{
    /// <summary>
    /// NOERROR is 0, so a default EnumPlatformError value reads as no error; the failure codes run
    /// 1 to 9.
    /// </summary>
    NOERROR = 0,
    NETWORK_FAILED = 1,
    PLATFORM_INTERNAL_ERROR = 2,
    UNKNOW_ERROR = 3,
    ACCOUNT_NOT_EXISTS = 4,
    PASSWORD_WRONG = 5,
    BINDED_ACCOUNT_ALREADY_BINDED = 6,
    BINDED_ACCOUNT_PGID_WRONG = 7,
    BINDED_ACCOUNT_PLATFORM_NOT_DEFINE = 8,
    SIGNUP_ACCOUNT_ALREADY_EXISTS = 9,
}

interface IActorMove
{
    void OnMove(Vector3 trans);
    bool CanMove();
}

interface ITileOwner
{
    Tile Tile { get; }
    bool IsDestroyed();
}

public enum InventoryFilterType
{
    /// <summary>
    /// All is 0, so an unset filter value holds All.
    /// </summary>
    All = 0,
    HeroHp = 1,
    HeroDps = 2,
    TroopHp = 3,
    TroopDps = 4,
    Special = 5,
    AddLuck = 6,
}

public enum LeFontStyleDefine
{
    None = 0,
    OutlineWhite = 1,
    Normal = 2,
}

public enum MsgBuildingDefine
{
    Dismantle = 100,
    Upgrating = 101,
    CancelUpgrating = 102,
    Select = 103,
    Moving = 104,
    LineWallBlocking = 105,
    PutingDown = 106,
    SummonSuccess = 107,
    AssignNewHero = 108,
    AddTroopInQueue = 109,
    RemoveTroopFromQueue = 110,
    RemoveTrainingTroop = 111,
    StartProduce = 112,
    Produced = 113,
    PauseProducing = 114,
    FinishedProducing = 115,
    Destroyed = 116,
}

public enum MsgDataChangedType
{
    none = 0,
    add = 1,
    remove = 2,
    modify = 3,
    unknown = 4,
}

public enum MsgDebugDefine
{
    /// <summary>
    /// Only Fps is set; the rest count up from 200, so TestSkip is 217, and inserting a member
    /// shifts every later code.
    /// </summary>
    Fps = 200,
    Rich,
    item,
    spinach,
    levelup,
    levelupMax,
    hlevelup,
    AddRes,
    itemRange,
    killAll,
    unlocklevel,
    locklevel,
    eventrun,
    eventstop,

    lang,
    level,
    AttackPlayer,
    TestSkip,

}

public enum MsgInternalDefine
{
    /// <summary>
    /// Building is 1 and the rest follow implicitly up to SpecialActivity at 9; no member is 0.
    /// </summary>
    Building = 1,
    UI,
    Unit,
    UIClan,
    UIRank,
    Network,
    Debug,
    Quest,
    SpecialActivity
}

public enum MsgQuestDefine
{
    /// <summary>
    /// Codes count up from 300, ending with GainItemInPvp at 316.
    /// </summary>
    MissionComplete = 300,
    TargetValueChanged,
    TargetComplete,
    Claimed,
    UpdateQuest,
    CollectGold,
    CollectMana,
    LootGold,
    LootMana,
    GetFame,
    ProduceSoldier,
    Assist, // 援助
    PVPWin,
    HeroBattle,
    SkillUsed,
    GainItem,
    GainItemInPvp
}

public enum MsgUIClanDefine
{
    ViewClanDetail = 400,
    OperationResult,
    CreateClan,
    LeaveClan,
    PopupVisit,
    HideVisit,
    ClanMsgRefreshed,
    ClanTroopsRefreshed,
}

public enum MsgUIDefine
{
    /// <summary>
    /// Codes count up from 500, ending with onUpdateBuff at 514.
    /// </summary>
    onChangePlayerInfo = 500,
    onChangeResourceInfo,
    onChangeWorker,
    onChangeShield,
    onUnlockAchievement,
    onClaimAchievement,
    onReceivedNewClanMessage,
    onNetOperationResult,
    onNewBattleLog,
    onClanStatusChanges,
    onBuyIapCountChanges,
    onNoticeMessageChanged,
    onHasNewNotice,
    onDealWithEquipmentResult,
    onUpdateBuff
}

public enum MsgUIRankDefine
{
    RankClanRefresh = 600,
    RankPlayerRefresh,
    RankActivityRefresh,
    PopupMenu,
    HideMenu,
    /// <summary>
    /// Same name as MsgUIClanDefine.ViewClanDetail (400), but this one is 605.
    /// </summary>
    ViewClanDetail
}

public enum MsgUnitDefine
{
    /// <summary>
    /// Codes count up from 700, ending with onDrop at 710.
    /// </summary>
    onCreate = 700,
    onFinishCure,
    onFinishMove,
    onExecuteSkill,
    onDestroyWall,
    onResetPath,
    onHeroDead,
    onSkillCountChanged,
    onSelTypeChanged,
    onPlayerLongTimeNoOperation,
    onDrop
}

public delegate void OnMsgDelegate(MsgBase note);

/// <summary>
/// Returned by IRecordData.GetRecordDataType; each member is explicit, 0 to 7.
/// </summary>
public enum RecordDataType
{
    MapData = 0,
    RoleData = 1,
    Uid = 2,
    MapDataCollection = 3,
    MapLocalData = 4,
    IAPData = 5,
    Setting = 6,
    MailEvent = 7,
}

public enum SpecialActivityDefine
{
    /// <summary>
    /// Starts at 0 unlike the Msg* sets, so Updated equals a default value; Removed is 3.
    /// </summary>
    Updated = 0,
    ClaimSuccess,
    ClaimFailed,
    Removed,
}

public enum TileType
{
    Building = 1,
    Block = 2,
    /// <summary>
    /// ProtectPlat and Sundry take 3 and 4 implicitly; this Sundry (4) differs from
    /// BuildingMapTrunkType.Sundry (2).
    /// </summary>
    ProtectPlat,
    Sundry,
}

enum TopHintType
{
    /// <summary>
    /// FrozenBar is 0 and the rest count up to SkillSel at 9.
    /// </summary>
    FrozenBar = 0,
    ProcessBar,         ///HP
    DamageBar,           ///Damage
    BuildingLevel,     ///building level
    BuildingName,
    BtnResourceCollect,
    BuildingStatus,
    AttackSelTargetHintArrow,
    SkillFX,
    SkillSel,
}

public enum TreasureType
{
    IAP_Items = 0,
    /// <summary>
    /// Gold_10, Gold_half and Gold_full take 1 to 3, and the Energy_ members repeat that order at 4
    /// to 6.
    /// </summary>
    Gold_10 = 1,
    Gold_half = 2,
    Gold_full = 3,
    Energy_10 = 4,
    Energy_half = 5,
    Energy_full = 6
}

/// <summary>
/// ParseResult takes a Unity WWW request and GetErrorCode reports an EnumPlatformError, where
/// NOERROR (0) means no error.
/// </summary>
public interface IPlatformResult
{
    void ParseResult(WWW http);
    EnumPlatformError GetErrorCode();
}

/// <summary>
/// Implementers name their RecordDataType, a short version and a subfix string, and write to or
/// read from a MemoryStream; both stream methods return nothing.
/// </summary>
public interface IRecordData
{
    RecordDataType GetRecordDataType();
    short GetRecordVersion();
    string GetDataSubfix();
    void WriteToStream(System.IO.MemoryStream stream);
    void ReadFromStream(System.IO.MemoryStream stream);
}

public interface ITableItemData
{
    int GetItemType();
}
