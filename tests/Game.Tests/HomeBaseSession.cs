using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// The helper of the job tests: the server stand-in (in-process) and the host, started as a player starts the game,
/// run to the home base; then input lines as a player types them (click, touch) and a second start of the game.
/// </summary>
public sealed class HomeBaseSession : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "home-base-test-" + Guid.NewGuid().ToString("N"));
    readonly HostOptions options;

    public StandInServer Server { get; }
    public GameHost Host { get; private set; }

    public HomeBaseSession()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        options = new HostOptions { ServerPort = port, DataPath = Path.Combine(folder, "client") };
        AutoGenerate.DataParserHelper.TableDataBuilder.Update(options.ResourcesPath);
        Server = new StandInServer(port, Path.Combine(folder, "server"), options.ResourcesPath);
        Server.Start();
        StartGame();
    }

    /// <summary>Starts the game from its first scene and runs it until the home base is on the screen.</summary>
    void StartGame()
    {
        Engine.Reset();
        Host = new GameHost(options);
        Host.Start();
        // Home: the base placed, the camera's opening move done (touches on the map work again).
        Assert.True(RunUntil(() => Application.loadedLevelName == SceneBuilder.HomeScene && UIManager.Instance != null
            && Level.Instance.PlayerRole != null && Level.Instance.PlayerRole.BuildingList.Count > 0 && Level.Instance.gameScene.sceneMap.screenDrag.IsEnable(), 60),
            "the home scene did not finish loading");
        // A device without an account of its own is offered the account view first; the player closes it.
        ViewBase login = UIManager.Instance.GetViewByType(typeof(ViewLogin));
        if (login != null && login.gameObject.activeInHierarchy)
        {
            Do("click ViewLogin/btnClose");
        }
        Assert.True(RunUntil(() => UIManager.Instance.IsInterFaceView(), 10), "the home interface is not on the screen");
    }

    /// <summary>Quits the game as a player does (it saves and says goodbye to the server) and starts it again.</summary>
    public void Restart()
    {
        Host.Shutdown();
        StartGame();
    }

    public bool RunUntil(Func<bool> done, double seconds)
    {
        return Host.RunUntil(done, TimeSpan.FromSeconds(seconds));
    }

    /// <summary>Types the lines one after another, each followed by a few frames; returns what they printed.</summary>
    public string Do(params string[] lines)
    {
        string printed = string.Empty;
        foreach (string line in lines)
        {
            printed += Host.Execute(line);
            Frames(3);
        }
        return printed;
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Step();
        }
    }

    /// <summary>The stand-in's stored record of the player.</summary>
    public PlayerData StoredPlayer
    {
        get { return Server.Store.Players.Single(); }
    }

    public void Dispose()
    {
        Server.Dispose();
        Engine.Reset();
        Directory.Delete(folder, true);
    }
}
