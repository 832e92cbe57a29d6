// Stand-in for the game's server (not the real server): what it holds. Accounts, players and battles are
// kept in one JSON file (store.json) in the data folder, written after every change, so a later start of
// the server and of the client finds the same players.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Message;

public sealed class PlayerData
{
    public long Id { get; set; }
    public string Pgid { get; set; }
    public string Token { get; set; }
    public int SessionId { get; set; }
    public long ClanId { get; set; }

    /// <summary>
    /// The housing space of the troops the player gave his clan's members since he joined it.
    /// </summary>
    public int ClanContribution { get; set; }
    public InvitedMessageMacro[] Invites { get; set; } = new InvitedMessageMacro[0];
    public int Title { get; set; }
    public int[] Titles { get; set; } = new int[0];
    public long LastOpTime { get; set; }
    /// <summary>
    /// The VIP card as Gc175 sends it (card type, level, points, crystals to claim; the time left is counted
    /// to VipEndTime). Only a paid VIP card would raise it, and the store never grants one.
    /// </summary>
    public GcVipInfo Vip { get; set; } = new GcVipInfo(0, 0, 0, 0, 0);
    public long VipEndTime { get; set; }

    /// <summary>
    /// The VIP loot bonus's and hero experience bonus's uses on the UTC day LootBonusDate (each buff gives a number
    /// a day).
    /// </summary>
    public int LootBonusUses { get; set; }
    public int HeroBonusUses { get; set; }
    public long LootBonusDate { get; set; }
    public long ShieldEndTime { get; set; }
    public long ShieldCdEndTime { get; set; }
    public QuestMacro[] Quests { get; set; } = new QuestMacro[0];

    /// <summary>
    /// The common quests claimed: never offered or paid again.
    /// </summary>
    public int[] ClaimedQuests { get; set; } = new int[0];
    public ActivityQuestMacro[] ActivityQuests { get; set; } = new ActivityQuestMacro[0];

    /// <summary>
    /// The run of daily logins: its day (1 on the first), the UTC day of the last login, today's bonus claimed.
    /// </summary>
    public int LoginDay { get; set; }
    public long LoginDate { get; set; }
    public bool LoginClaimed { get; set; }
    public int[] ReadNotices { get; set; } = new int[0];
    public int[] ReadActivities { get; set; } = new int[0];
    public int[] ClaimedBonuses { get; set; } = new int[0];
    public bool SpecialActivityClaimed { get; set; }

    /// <summary>
    /// Equipment won but not yet put in the bag or sold; the bag itself is RoleRecord.EquipmentInfoList.
    /// </summary>
    public UntreatedEquipMacro[] PendingEquipment { get; set; } = new UntreatedEquipMacro[0];

    /// <summary>
    /// The player's records in the layout GcAllInfo sends them (nick name, role, buildings, resources,
    /// troops, research, sundries, event, achievements).
    /// </summary>
    public GcAllInfo Info { get; set; }

    public int Level => Info.RoleRecord.PlayerLevel;

    public int Fame => Info.RoleRecord.PlayerFame;
}

public sealed class BattleData
{
    public short BattleId { get; set; }
    public long AttackerId { get; set; }
    public long DefenderId { get; set; }
    public long Time { get; set; }

    /// <summary>
    /// The fame at stake, as offered in Gc204: won by the attacker on a victory (less with fewer
    /// stars), lost by the attacker on a defeat; the defender's fame moves the other way.
    /// </summary>
    public short FameWin { get; set; }
    public short FameLose { get; set; }
    public bool Reported { get; set; }
    public bool Cancelled { get; set; }
    public bool IsRead { get; set; }
    public BattleReportMacro Report { get; set; }
    public byte[] OpData { get; set; }
}

public sealed class PlayerStore
{
    public sealed class Binding
    {
        public long Pgid { get; set; }
        public string PasswordHash { get; set; }
    }

    sealed class Content
    {
        public long NextPgid { get; set; } = 100001;
        public long NextPlayerId { get; set; } = 1;
        public short NextBattleId { get; set; } = 1;
        public long NextClanId { get; set; } = 1;
        public Dictionary<string, long> Accounts { get; set; } = new Dictionary<string, long>();
        public Dictionary<string, Binding> Bindings { get; set; } = new Dictionary<string, Binding>();
        public List<PlayerData> Players { get; set; } = new List<PlayerData>();
        public List<BattleData> Battles { get; set; } = new List<BattleData>();
        public List<ClanData> Clans { get; set; } = new List<ClanData>();
        public List<NoticeMacro> Notices { get; set; } = new List<NoticeMacro>();
        public List<ActivityNoticeMacro> Activities { get; set; } = new List<ActivityNoticeMacro>();
        public List<string> ServerNotices { get; set; } = new List<string>();
        public List<ActivityBonusMacro> ActivityBonuses { get; set; } = new List<ActivityBonusMacro>();
        public SpecialActivityData SpecialActivity { get; set; }
    }

    static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        WriteIndented = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        IgnoreReadOnlyProperties = true,
    };

    readonly string file;
    readonly Content content;

    public PlayerStore(string folder)
    {
        Directory.CreateDirectory(folder);
        file = Path.Combine(folder, "store.json");
        content = File.Exists(file) ? JsonSerializer.Deserialize<Content>(File.ReadAllText(file), Options) : new Content();
    }

    public IReadOnlyList<PlayerData> Players => content.Players;

    public IReadOnlyList<BattleData> Battles => content.Battles;

    /// <summary>
    /// The notice board (notifications and activities) every player is sent at login, as put in the store file.
    /// </summary>
    public List<NoticeMacro> Notices => content.Notices;

    public List<ActivityNoticeMacro> Activities => content.Activities;

    /// <summary>
    /// The server notices (texts) every player is sent at login, the activity bonuses each player may claim once,
    /// and the special activity (none when null).
    /// </summary>
    public List<string> ServerNotices => content.ServerNotices;

    public List<ActivityBonusMacro> ActivityBonuses => content.ActivityBonuses;

    public SpecialActivityData SpecialActivity
    {
        get => content.SpecialActivity;
        set => content.SpecialActivity = value;
    }

    /// <summary>
    /// Writes the file; a test may save the store it changed while the server saves after a request.
    /// </summary>
    public void Save()
    {
        lock (content)
        {
            string temp = file + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(content, Options));
            File.Move(temp, file, true);
        }
    }

    /// <summary>
    /// The account id of a device token; a token never seen gets a new one when create is set, else -1.
    /// </summary>
    public long PgidOfToken(string token, bool create)
    {
        if (content.Accounts.TryGetValue(token, out long pgid))
            return pgid;
        if (!create)
            return -1;
        pgid = content.NextPgid++;
        content.Accounts[token] = pgid;
        Save();
        return pgid;
    }

    public bool IsBound(long pgid) => content.Bindings.Values.Any(b => b.Pgid == pgid);

    public bool IsUser(string user) => user != null && content.Bindings.ContainsKey(user);

    /// <summary>
    /// Binds a user name and password to an account id; false when the name is taken by another account.
    /// </summary>
    public bool Bind(string user, string password, long pgid)
    {
        if (string.IsNullOrEmpty(user) || (content.Bindings.TryGetValue(user, out Binding taken) && taken.Pgid != pgid))
            return false;
        content.Bindings[user] = new Binding { Pgid = pgid, PasswordHash = Hash(password) };
        return true;
    }

    public EnumPlatformError Login(string user, string password, out long pgid)
    {
        pgid = -1;
        if (user == null || !content.Bindings.TryGetValue(user, out Binding binding))
            return EnumPlatformError.ACCOUNT_NOT_EXISTS;
        if (binding.PasswordHash != Hash(password))
            return EnumPlatformError.PASSWORD_WRONG;
        pgid = binding.Pgid;
        return EnumPlatformError.NOERROR;
    }

    static string Hash(string password)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? string.Empty)));
    }

    public PlayerData Find(long id) => content.Players.FirstOrDefault(p => p.Id == id);

    public PlayerData FindBySession(int session) => content.Players.FirstOrDefault(p => p.SessionId == session && session != 0);

    public PlayerData FindByPgid(string pgid) => content.Players.FirstOrDefault(p => p.Pgid == pgid);

    public PlayerData AddPlayer(string pgid, string token)
    {
        var player = new PlayerData { Id = content.NextPlayerId++, Pgid = pgid, Token = token };
        content.Players.Add(player);
        return player;
    }

    /// <summary>
    /// Opens a battle of attacker on defender. Battle ids are Int16 on the wire and wrap round.
    /// </summary>
    public BattleData AddBattle(long attacker, long defender, long now)
    {
        short id = content.NextBattleId;
        content.NextBattleId = (short)(id == short.MaxValue ? 1 : id + 1);
        content.Battles.RemoveAll(b => b.BattleId == id);
        var battle = new BattleData { BattleId = id, AttackerId = attacker, DefenderId = defender, Time = now };
        content.Battles.Add(battle);
        return battle;
    }

    public BattleData FindBattle(short id) => content.Battles.FirstOrDefault(b => b.BattleId == id);

    public IReadOnlyList<ClanData> Clans => content.Clans;

    public ClanData FindClan(long id) => content.Clans.FirstOrDefault(c => c.Info.ClanId == id && id != 0);

    public ClanData AddClan(ClanInfoMacro info)
    {
        info.ClanId = content.NextClanId++;
        var clan = new ClanData { Info = info };
        content.Clans.Add(clan);
        return clan;
    }

    public void RemoveClan(ClanData clan) => content.Clans.Remove(clan);
}
