using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// A player at the home base, reached as in the host-boot test: the server stand-in in-process, the host
/// started from the program's start, then the screen driven by clicks on the real view paths.
/// </summary>
public sealed class HomeSession : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "home-session-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// With tutorial, the scene's switch for the scripted events is on and a new player starts the tutorial;
    /// stock puts into the server's store what it holds before the program starts.
    /// </summary>
    public HomeSession(bool tutorial = false, Action<PlayerStore> stock = null)
    {
        int port = Loopback.FreePort();
        var options = new HostOptions { ServerPort = port, DataPath = Path.Combine(folder, "client"), Tutorial = tutorial };
        Server = new StandInServer(port, Path.Combine(folder, "server"), options.ResourcesPath);
        Server.Start();
        stock?.Invoke(Server.Store);
        Engine.Reset();
        ForgetLogin();
        Host = new GameHost(options);
        Host.Start();
        WaitForFirstScene();
    }

    /// <summary>
    /// The program started again on this device: a cold start that logs the same player in.
    /// </summary>
    public void Restart()
    {
        Host.Shutdown();
        ForgetLogin();
        Host.Start();
        WaitForFirstScene();
    }

    void WaitForFirstScene()
    {
        // A new player's tutorial starts in the card event's scene, which has no interface view.
        Assert.True(RunUntil(() => Application.loadedLevelName == SceneBuilder.EventScene && EventManage.Instance.GetEventRun
            || Application.loadedLevelName == SceneBuilder.HomeScene && UIManager.Instance != null && UIManager.Instance.IsInterFaceView(), 60),
            "the home scene did not finish loading");
    }

    public StandInServer Server { get; }

    public GameHost Host { get; }

    public PlayerData Player => Server.Store.FindByPgid(LocalDataMap.recordAccount.Pgid.ToString());

    public bool RunUntil(Func<bool> done, int seconds = 20)
    {
        return Host.RunUntil(done, TimeSpan.FromSeconds(seconds));
    }

    /// <summary>
    /// Clicks as the host's `click` line does, after a few frames for the screen to settle.
    /// </summary>
    public void Click(string path)
    {
        Frames(10);
        string answer = Host.Execute("click " + path);
        Assert.True(answer.Length == 0, answer + GameHost.Show());
        Frames(10);
    }

    /// <summary>
    /// A new player's first home load pops up the notice board (the day's login bonus); closes it.
    /// </summary>
    public void CloseNoticeBoard()
    {
        Assert.True(RunUntil(() => IsOpen(typeof(ViewNotice))), "the notice board did not pop up");
        Click("ViewNotice/btnClose");
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Step();
        }
    }

    public static bool IsOpen(Type view)
    {
        ViewBase found = UIManager.Instance.GetViewByType(view);
        return found != null && found.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// The game keeps its login in static state, which a later test of this process (a new start of the
    /// program) must not inherit: the next start logs in afresh and loads the home scene, as after a change of
    /// account (LoadManager.StartRelogin).
    /// </summary>
    static void ForgetLogin()
    {
        Level.bNeedLogin = true;
        PlayerNetStateManager.getInstance().IsLoginInSuccess = false;
        LevelLoading.nextLevel = SceneBuilder.HomeScene;
        EventManage.Clear();
        EventState.Clear();
        // What Level.UnLoad drops when a scene is left: the pooled objects of the scene that is gone.
        LeTextAnimatorManager.ClearAnimator();
        ObjectPoolManager.Instance.Clear();
    }

    public void Dispose()
    {
        Engine.Reset();
        ForgetLogin();
        Server.Dispose();
        Directory.Delete(folder, true);
    }
}
