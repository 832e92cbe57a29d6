using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Message;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle jobs' bench (attack, stages, replays, logs and visits): the server stand-in in-process, the host
/// started on it as a player would start the program, and the stored players those jobs need (another base to
/// attack, an army in a camp).
/// </summary>
public sealed class BattleJobsHost : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "battle-jobs-test-" + Guid.NewGuid().ToString("N"));
    readonly HostOptions options;

    public BattleJobsHost()
    {
        int port = Loopback.FreePort();
        options = new HostOptions { ServerPort = port, DataPath = Path.Combine(folder, "client") };
        Server = new StandInServer(port, Path.Combine(folder, "server"), options.ResourcesPath);
        Server.Start();
    }

    public StandInServer Server { get; }
    public GameHost Host { get; private set; }

    /// <summary>The player the host is logged in as, as the server stores it.</summary>
    public PlayerData Player => Server.Store.Find(MapDataCollection.PlayerId);

    public void Dispose()
    {
        Server.Dispose();
        Directory.Delete(folder, true);
    }

    /// <summary>Starts the program and runs it until the home base is on the screen.</summary>
    public void StartToHome()
    {
        Host = new GameHost(options);
        Host.Start();
        Assert.True(RunUntil(AtHome, 60), "the home scene did not finish loading");
    }

    /// <summary>Logs in again as the game does after a long pause (Level.OnBackHome with a new login): the client
    /// saves its records and leaves; then (as from elsewhere) the stored player changes; then the client logs in
    /// and reads its records afresh.</summary>
    public void LogInAgain(Action whileAway)
    {
        Level.OnBackHome(true);
        Assert.True(RunUntil(() => Application.loadedLevelName == SceneBuilder.LoadingScene, 10), "the home scene was not left");
        whileAway();
        Assert.True(RunUntil(AtHome, 60), "the home scene did not load again");
    }

    public static bool AtHome()
    {
        return Application.loadedLevelName == SceneBuilder.HomeScene && UIManager.Instance != null
            && UIManager.Instance.IsInterFaceView();
    }

    public bool RunUntil(Func<bool> done, double seconds)
    {
        return Host.RunUntil(done, TimeSpan.FromSeconds(seconds));
    }

    /// <summary>A line for the game's debug console (`gm ...`), heard by the player's role alone: the message centres
    /// outlive Engine.Reset, and once destroyed they are passed over when a login clears the listeners, so the roles
    /// of earlier logins would hear it too.</summary>
    public string Gm(string line)
    {
        MsgCenter.DebugCenter.ClearListener();
        Level.Instance.PlayerRole.InitDebugCheat();
        return Host.Execute("gm " + line);
    }

    /// <summary>A click on an object of the screen, by its path as `show` prints it.</summary>
    public void Click(string path)
    {
        Assert.Equal(string.Empty, Host.Execute("click " + path));
    }

    public void Touch(float x, float y)
    {
        Assert.Equal(string.Empty, Host.Execute("touch " + x + " " + y));
    }

    /// <summary>A second stored player whose base is a copy of the given player's.</summary>
    public PlayerData AddPlayerLike(PlayerData model, string name)
    {
        PlayerData other = Server.Store.AddPlayer("9" + model.Pgid, "other-" + model.Token);
        var json = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        other.Info = JsonSerializer.Deserialize<GcAllInfo>(JsonSerializer.Serialize(model.Info, json), json);
        other.Info.NickName = name;
        other.Info.RoleRecord.Uid = (int)other.Id;
        Server.Store.Save();
        return other;
    }

    /// <summary>An army camp (level 1) holding that many footmen in the player's stored base.</summary>
    public void GiveArmy(PlayerData player, int footmen)
    {
        GcAllInfo info = player.Info;
        int uid = info.BuildingRecords.Max(b => b.Uid) + 1;
        info.BuildingRecords = info.BuildingRecords.Concat(new[] { new RecordBuildingInfoMacro(uid, 9, 1, -20, -20, 250, 0, 0) }).ToArray();
        info.BuildingMaxUid = uid;
        info.TroopProducedRecords = new[] { new RecordTroopProducedMacro(uid, new[] { new RecordIntValueMacro(1) }, new[] { new RecordIntValueMacro(footmen) }) };
        Server.Store.Save();
    }
}
