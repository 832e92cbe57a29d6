using System;
using System.Globalization;
using System.IO;
using System.Linq;
using AutoGenerate.Type;
using UnityEngine;
using Xunit;

/// <summary>
/// The helper of the job tests: the server stand-in (in-process) and the host, started as a player starts the game,
/// run to the home base; then input lines as a player types them (click, touch) and a second start of the game.
/// </summary>
internal sealed class HomeBaseSession : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "home-base-test-" + Guid.NewGuid().ToString("N"));
    readonly HostOptions options;

    public StandInServer Server { get; }
    public GameHost Host { get; private set; }

    public HomeBaseSession()
    {
        int port = Loopback.FreePort();
        options = new HostOptions { ServerPort = port, DataPath = Path.Combine(folder, "client") };
        AutoGenerate.DataParserHelper.TableDataBuilder.Update(options.ResourcesPath);
        Server = new StandInServer(port, Path.Combine(folder, "server"), options.ResourcesPath);
        Server.Start();
        StartGame();
    }

    /// <summary>Starts the game from its first scene and runs it until the home base is on the screen.</summary>
    void StartGame()
    {
        // Statics of a game that ran before in this process (a start before, another test) would make this start skip
        // its login: it is a cold start, which logs in.
        Engine.Reset();
        Level.bNeedLogin = true;
        PlayerNetStateManager.getInstance().IsLoginInSuccess = false;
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
    }

    /// <summary>Logs in again as the game does after a long pause (Level.OnBackHome with a new login): it saves and
    /// leaves, (meanwhile the stored player may change, as from elsewhere), logs in and builds the home base afresh
    /// from the records the server stand-in sends.</summary>
    public void LogInAgain(Action<PlayerData> whileAway = null)
    {
        // The player leaves the game for a while (the game saves to the server on pause) and comes back.
        Engine.Pause(true);
        Assert.True(RunUntil(() => NetMessageCenter.Instance.IsAllMsgReceived(), 10), "the save was not answered");
        Engine.Pause(false);
        Level.OnBackHome(true);
        Assert.True(RunUntil(() => Application.loadedLevelName == SceneBuilder.LoadingScene, 10), "the home scene was not left");
        if (whileAway != null)
        {
            whileAway(StoredPlayer);
            Server.Store.Save();
        }
        Assert.True(RunUntil(() => Application.loadedLevelName == SceneBuilder.HomeScene && Level.Instance != null
            && Level.Instance.PlayerRole != null && Level.Instance.PlayerRole.BuildingList.Count > 0
            && Level.Instance.gameScene.sceneMap.screenDrag.IsEnable(), 60), "the home scene did not load again");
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

    /// <summary>A tap on the map where the actor is on the screen (the point `show` prints for it).</summary>
    public string Tap(ActorBase actor)
    {
        Vector3 at = Camera.mainCamera.WorldToScreenPoint(actor.Position);
        return Do(string.Format(CultureInfo.InvariantCulture, "touch {0:0} {1:0}", at.x, at.y));
    }

    /// <summary>A drag on the map from the actor to the screen point of a place on the ground.</summary>
    public string Drag(ActorBase actor, Vector3 place)
    {
        Vector3 from = Camera.mainCamera.WorldToScreenPoint(actor.Position);
        Vector3 to = Camera.mainCamera.WorldToScreenPoint(place);
        return Do(string.Format(CultureInfo.InvariantCulture, "drag {0:0} {1:0} {2:0} {3:0}", from.x, from.y, to.x, to.y));
    }

    /// <summary>The player's building of that type (the first one).</summary>
    public BuildingBase Building(BuildingType type)
    {
        return Level.Instance.PlayerRole.BuildingList.FirstOrDefault(b => b.BuildingType == (int)type);
    }

    /// <summary>Clicks the tool bar button of the selected building or obstacle that is labelled with the key.</summary>
    public string ToolBar(string funcKey)
    {
        GameObject bar = GameObject.Find("UI Root/Camera/Anchor/ViewInterface/buildingFuncToolBar/grid");
        if (bar == null)
        {
            return "no tool bar";
        }
        Transform grid = bar.transform;
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform item = grid.GetChild(i);
            if (item.gameObject.activeSelf && item.Find("funcName").GetComponent<UILabel>().text == funcKey)
            {
                return Do("click ViewInterface/buildingFuncToolBar/grid/ItemFuncToolBtn(Clone)[" + i + "]/btn");
            }
        }
        return "no button " + funcKey;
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
