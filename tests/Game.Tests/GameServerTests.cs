using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Message;
using Rudp;
using Xunit;

/// <summary>
/// The server stand-in started in-process on a free loopback port, spoken to in the client's wire format
/// (NetMessageCenter's framing, BufferBite under the net key, the game's message classes).
/// </summary>
public sealed class GameServerTests : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "gameserver-test-" + Guid.NewGuid().ToString("N"));
    readonly HttpClient http = new HttpClient();
    StandInServer server;

    public GameServerTests()
    {
        server = Start();
    }

    public void Dispose()
    {
        server.Dispose();
        http.Dispose();
        Directory.Delete(data, true);
    }

    StandInServer Start()
    {
        int port = Loopback.FreePort();
        var started = new StandInServer(port, data, null);
        started.Start();
        return started;
    }

    long Register(string token)
    {
        string json = http.GetStringAsync(server.BaseUrl + "account/register?token=" + token).Result;
        return JsonDocument.Parse(json).RootElement.GetProperty("pgid").GetInt64();
    }

    List<AbstractNetMessage> Send(int session, params AbstractNetMessage[] messages)
    {
        RudpBuffer request = RudpBuffers.DynamicBuffer(RhttpConfig.LITTLE_ENDIAN, 1024);
        request.WriteInt16(0);
        request.WriteInt16((short)messages.Length);
        request.WriteInt64(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        foreach (AbstractNetMessage message in messages)
        {
            request.WriteInt16(message.Type);
            request.WriteInt32(session);
            message.Write(request);
        }
        byte[] body = BufferBite.BiteBuffer(request.getDataBytes(), NetMessageCenter.NetBytes);
        HttpResponseMessage response = http.PostAsync(server.BaseUrl + "rttds_gameserver/process", new ByteArrayContent(body)).Result;
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        byte[] plain = BufferBite.DebiteBuffer(response.Content.ReadAsByteArrayAsync().Result, NetMessageCenter.NetBytes);
        RudpBuffer reply = new ByteRudpBuffer(RhttpConfig.LITTLE_ENDIAN, plain);
        reply.SkipBytes(2);
        var replies = new List<AbstractNetMessage>();
        for (int count = reply.ReadByte(); count > 0; count--)
        {
            short type = reply.ReadInt16();
            reply.ReadInt32();
            AbstractNetMessage message = MessageFactory.NewMessage(type);
            message.Read(reply);
            replies.Add(message);
        }
        return replies;
    }

    List<AbstractNetMessage> Login(long pgid, string token)
    {
        return Send(0, new CgLoginByToken { Token = token, PgId = pgid.ToString(), Name = "4711", Version = "1.2.1", Platform = 8 });
    }

    [Fact]
    public void ProgramSurvivesConnectionsDuringItsStart()
    {
        // The program as example/run.sh starts it and polls it: a connection during the first HttpListener.Start
        // of a process killed it.
        int port = Loopback.FreePort();
        using var stop = new CancellationTokenSource();
        Task[] pollers = Enumerable.Range(0, 4).Select(_ => Task.Run(() =>
        {
            while (!stop.IsCancellationRequested)
                try { using (var socket = new Socket(SocketType.Stream, ProtocolType.Tcp)) socket.Connect(IPAddress.Loopback, port); } catch (SocketException) { }
        })).ToArray();
        for (int i = 0; i < 3; i++)
        {
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            foreach (string arg in new[] { typeof(StandInServer).Assembly.Location, port.ToString(), Path.Combine(data, "program"), Path.Combine(data, "none") })
                info.ArgumentList.Add(arg);
            using (Process program = Process.Start(info))
            {
                string line;
                do line = program.StandardOutput.ReadLine(); while (line != null && !line.StartsWith("game server stand-in on"));
                Assert.NotNull(line);
                Assert.Equal(HttpStatusCode.OK, http.GetAsync("http://127.0.0.1:" + port + "/res/status").Result.StatusCode);
                program.Kill();
                program.WaitForExit();
            }
        }
        stop.Cancel();
        Task.WaitAll(pollers);
    }

    [Fact]
    public void AccountServiceGivesOneIdPerDeviceToken()
    {
        long first = Register("device-a");
        Assert.True(first > 0);
        Assert.Equal(first, Register("device-a"));
        Assert.NotEqual(first, Register("device-b"));
    }

    [Fact]
    public void NewPlayerLogsInToTheStarterBase()
    {
        List<AbstractNetMessage> replies = Login(Register("device-a"), "device-a");

        var result = Assert.IsType<GcLoginResult>(replies[0]);
        Assert.True(result.Result);
        Assert.Equal((byte)GcLoginResultEnum.newPlayer, result.ErrorCode);
        Assert.True(result.PlayerId > 0);
        var info = Assert.IsType<GcAllInfo>(replies[1]);
        Assert.Equal(new byte[] { 1, 21, 4, 7, 3, 2 }, info.BuildingRecords.Select(b => b.BuildingType).ToArray());
        Assert.Equal(new[] { 2f, 2f }, new[] { info.BuildingRecords[0].Position_x, info.BuildingRecords[0].Position_z });
        Assert.All(info.BuildingRecords, b => Assert.Equal(1, b.Level));
        Assert.NotNull(info.RoleRecord.HeroInfoList);
        Assert.NotNull(info.AllianceTroop);
        Assert.Equal(6, info.BuildingMaxUid);
    }

    [Fact]
    public void SecondLoginFindsTheSamePlayer()
    {
        long pgid = Register("device-a");
        var first = (GcLoginResult)Login(pgid, "device-a")[0];
        var second = (GcLoginResult)Login(pgid, "device-a")[0];

        Assert.Equal(first.PlayerId, second.PlayerId);
        Assert.Equal((byte)GcLoginResultEnum.ok, second.ErrorCode);
        Assert.NotEqual(first.SessionId, second.SessionId);
    }

    [Fact]
    public void ReportedChangesAreStoredAcrossARestart()
    {
        long pgid = Register("device-a");
        var login = (GcLoginResult)Login(pgid, "device-a")[0];
        var barracks = new RecordBuildingInfoMacro(7, 2, 0, 10, 10, 0, 1000, 1060);
        Send(login.SessionId,
            new CgCreateBuilding { PlayerId = login.PlayerId, BuildingRecord = barracks },
            new CgMoveBuilding { PlayerId = login.PlayerId, MoveBuilding = new[] { new MoveBuildingMacro(1, 6, 8) } },
            new CgBuildOrUpgradeFinish { PlayerId = login.PlayerId, Uid = 7 });

        server.Dispose();
        server = Start();
        List<AbstractNetMessage> replies = Login(pgid, "device-a");

        var info = Assert.IsType<GcAllInfo>(replies[1]);
        RecordBuildingInfoMacro built = Assert.Single(info.BuildingRecords, b => b.Uid == 7);
        Assert.Equal(1, built.Level);
        Assert.Equal(0, built.UpgradeEndTime);
        Assert.Equal(new[] { 6f, 8f }, new[] { info.BuildingRecords[0].Position_x, info.BuildingRecords[0].Position_z });
        Assert.Equal(7, info.BuildingMaxUid);
    }

    [Fact]
    public void SearchFindsAnotherPlayersBaseAndTheReportReachesTheDefendersLog()
    {
        var defender = (GcLoginResult)Login(Register("device-a"), "device-a")[0];
        var attacker = (GcLoginResult)Login(Register("device-b"), "device-b")[0];

        var target = Assert.IsType<GcAttackTargetInfo>(Send(attacker.SessionId, new CgMarchAttackTargetById { AttackerUid = attacker.PlayerId }).Single());
        Assert.Equal(defender.PlayerId, target.DefenderUid);
        Assert.Equal(6, target.RecordBuildingInfoList.Length);
        var report = new BattleReportMacro { BVictory = true, LootGold = 10, Star = 1, Fame_atk_win = target.Fame_atk_win, Fame_def_lost = target.Fame_def_lost };
        List<AbstractNetMessage> stored = Send(attacker.SessionId,
            new CgReportBattle { AttackerUid = attacker.PlayerId, DefenderUid = defender.PlayerId, BattleId = target.BattleId, Report = report },
            new CgBattleOpInfo { AttackerUid = attacker.PlayerId, DefenderUid = defender.PlayerId, BattleId = target.BattleId, OpData = new byte[] { 1, 2, 3 } });
        Assert.All(stored, m => Assert.IsType<GcReportBattleSuc>(m));

        var logs = Assert.IsType<GcRefreshBattleReportLog>(Send(defender.SessionId, new CgRequestBattleLogs { Uid = defender.PlayerId }).Single());
        BattleReportLogMacro log = Assert.Single(logs.BattleReportLogList);
        Assert.Equal(attacker.PlayerId, log.AttackerId);
        Assert.True(log.HasOpData);
        var replay = Assert.IsType<GcBattleReplay>(Send(defender.SessionId, new CgGetBattleReplay { PlayerId = defender.PlayerId, Uid = log.BattleId }).Single());
        Assert.Equal(new byte[] { 1, 2, 3 }, replay.OpData);
        var after = Assert.IsType<GcAllInfo>(Send(attacker.SessionId, new CgRequestAllInfo { PlayerId = attacker.PlayerId }).Single());
        Assert.Equal(BattleLogManager.AdjustBattleFame(target.Fame_atk_win, 1), after.RoleRecord.PlayerFame);
        Assert.Empty(Send(attacker.SessionId, new CgReportBattle { AttackerUid = attacker.PlayerId, DefenderUid = defender.PlayerId, BattleId = target.BattleId, Report = report })
            .OfType<GcSimpleMessage>());
        Assert.Equal(after.RoleRecord.PlayerFame, ((GcAllInfo)Send(attacker.SessionId, new CgRequestAllInfo { PlayerId = attacker.PlayerId }).Single()).RoleRecord.PlayerFame);
    }

    [Fact]
    public void PurchaseChecksAreNeverPaid()
    {
        var login = (GcLoginResult)Login(Register("device-a"), "device-a")[0];

        var result = Assert.IsType<GcCheckIapResult>(Send(login.SessionId, new CgFakeCheckIap { PlayerId = login.PlayerId, TypeId = "gem1" }).Single());
        Assert.False(result.Result);
        var order = Assert.IsType<GcPPCheckIapResult>(Send(login.SessionId, new CgPPCheckIap { PlayerId = login.PlayerId, TypeId = "gem1", Billno = 1 }).Single());
        Assert.NotEqual(1, order.ErrorCode);
    }

    [Fact]
    public void ClanMembersShareTheClanAndItsChat()
    {
        var founder = (GcLoginResult)Login(Register("device-a"), "device-a")[0];
        var joiner = (GcLoginResult)Login(Register("device-b"), "device-b")[0];
        var open = new ClanInfoMacro { ClanName = "Stand", JoinCondation = (int)ClanManager.JoinInCondation.free };
        var created = Assert.IsType<GcSelfClanInfo>(Send(founder.SessionId, new CgCreateClan { PlayerId = founder.PlayerId, ClanInfo = open }).Single());

        List<AbstractNetMessage> joined = Send(joiner.SessionId, new CgClanOperation { PlayerId = joiner.PlayerId, AllianceId = created.ClanInfo.ClanId, OpertionType = (byte)ClanMailMessageType.JoinIn });
        Assert.Equal(1, Assert.IsType<GcClanOperationResult>(joined[0]).Result);
        Send(joiner.SessionId, new CgClanOperation { PlayerId = joiner.PlayerId, AllianceId = created.ClanInfo.ClanId, OpertionType = (byte)ClanMailMessageType.Chat, ChatText = "hello" });

        var clan = Assert.IsType<GcSelfClanInfo>(Login(Register("device-a"), "device-a").Single(m => m is GcSelfClanInfo));
        Assert.Equal(2, clan.PlayerList.Length);
        Assert.Equal("hello", Assert.Single(clan.ChatMessage).ChatText);
    }

    [Fact]
    public void DefenderLoggingInDuringAnAttackIsToldToWait()
    {
        long defenderPgid = Register("device-a");
        Login(defenderPgid, "device-a");
        var attacker = (GcLoginResult)Login(Register("device-b"), "device-b")[0];
        var target = (GcAttackTargetInfo)Send(attacker.SessionId, new CgMarchAttackTargetById { AttackerUid = attacker.PlayerId }).Single();

        List<AbstractNetMessage> during = Login(defenderPgid, "device-a");
        Assert.Equal((byte)GcLoginResultEnum.beAttacked, ((GcLoginResult)during[0]).ErrorCode);
        Assert.True(Assert.IsType<GcPlayerBeAttacked>(during[1]).BattleTime < 0);

        Send(attacker.SessionId, new CgCancelBattle { PlayerId = attacker.PlayerId, DisarmUid = target.DefenderUid, BattleId = target.BattleId });
        Assert.Equal((byte)GcLoginResultEnum.ok, ((GcLoginResult)Login(defenderPgid, "device-a")[0]).ErrorCode);
    }
}
