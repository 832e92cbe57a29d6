using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The bench of the editor, GM, notification and session jobs: the server stand-in in-process and the host started
/// on it as a player starts the program. The Resources folder is a copy (tables and stage maps), so what the map editor saves stays here.
/// </summary>
public sealed class SessionJobsHost : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "session-jobs-test-" + Guid.NewGuid().ToString("N"));
    readonly HostOptions options;

    public SessionJobsHost()
    {
        int port = Loopback.FreePort();
        string resources = Path.Combine(folder, "Resources");
        foreach (string rows in new[] { Path.Combine("DataBase", "tables"), Path.Combine("MapData", "maps") })
        {
            Directory.CreateDirectory(Path.Combine(resources, rows));
            foreach (string file in Directory.GetFiles(Path.Combine(new HostOptions().ResourcesPath, rows)))
            {
                File.Copy(file, Path.Combine(resources, rows, Path.GetFileName(file)));
            }
        }
        options = new HostOptions { ServerPort = port, DataPath = Path.Combine(folder, "client"), ResourcesPath = resources };
        Server = new StandInServer(port, Path.Combine(folder, "server"), resources);
        Server.Start();
    }

    public StandInServer Server { get; }
    public GameHost Host { get; private set; }
    public string ResourcesPath => options.ResourcesPath;

    /// <summary>The player the host is logged in as, as the server stores it.</summary>
    public PlayerData Player => Server.Store.Find(MapDataCollection.PlayerId);

    public void Dispose()
    {
        Server.Dispose();
        Engine.Reset();
        Directory.Delete(folder, true);
    }

    /// <summary>Starts the program at the given scene; from the start scene it runs until the home base is on the
    /// screen, and closes the account window a new device opens over it.</summary>
    public void Start(string scene = SceneBuilder.StartScene)
    {
        // A test before this one in the same process left a logged-in game behind: this start is a cold one, which
        // logs in (as LoadManager.StartRelogin asks for it).
        Engine.Reset();
        Level.bNeedLogin = true;
        PlayerNetStateManager.getInstance().IsLoginInSuccess = false;
        options.FirstScene = scene;
        Host = new GameHost(options);
        Host.Start();
        if (scene == SceneBuilder.StartScene)
        {
            Assert.True(RunUntil(AtHome, 60), "the home scene did not finish loading");
            if (RunUntil(() => GameHost.Show().Contains("[ViewLogin]"), 2))
            {
                Click("ViewLogin/btnClose");
            }
        }
        else
        {
            Assert.True(RunUntil(() => UIManager.Instance != null && UIManager.Instance.IsInterFaceView(), 60), scene + " did not load");
        }
    }

    public static bool AtHome()
    {
        return Application.loadedLevelName == SceneBuilder.HomeScene && UIManager.Instance != null
            && UIManager.Instance.IsInterFaceView();
    }

    public bool RunUntil(Func<bool> done, int seconds)
    {
        return Host.RunUntil(done, TimeSpan.FromSeconds(seconds));
    }

    /// <summary>Runs an input line as typed on the host (click, type, submit, touch, gm) and the frames the
    /// game takes to answer it; returns what the line printed.</summary>
    public string Do(string line, int frames = 10)
    {
        string printed = Host.Execute(line);
        for (int i = 0; i < frames; i++)
        {
            Host.Step();
        }
        return printed;
    }

    public void Click(string path)
    {
        Assert.Equal(string.Empty, Do("click " + path));
    }
}
