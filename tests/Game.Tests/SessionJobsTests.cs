using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AutoGenerate.Type;
using UnityEngine;
using Xunit;

/// <summary>
/// J21 map editor, J22 GM commands, J23 notifications, J24 idle, heartbeat and re-login: each driven through the
/// host from the program's start as a player (or the developer at the console) would.
/// </summary>
[Collection("Engine")]
public sealed class SessionJobsTests : IDisposable
{
    readonly SessionJobsHost bench = new SessionJobsHost();

    public void Dispose()
    {
        bench.Dispose();
    }

    [Fact]
    public void TheEditorPlacesAndRemovesTowersSavesAndOpensTheMap()
    {
        bench.Start(SceneBuilder.EditorScene);
        // (Only the towers count: a role kept from an earlier test in this process may hold a base.)
        Func<BuildingBase[]> towers = () => Level.Instance.PlayerRole.BuildingList.Where(b => b.BuildingType == (int)BuildingType.Tower1 || b.BuildingType == (int)BuildingType.Tower2).ToArray();
        bench.Click("EditorViewInterface/btnCreateBuilding");
        bench.Click("EditorViewStore/store/grid/ItemStoreMainBtn(Clone)[4]/btnSel");
        bench.Click("EditorViewStoreBuilding/buildingStore/grid/ItemButton(Clone)[0]");
        bench.Click("EditorViewInterface/btnCreateBuilding");
        bench.Click("EditorViewStore/store/grid/ItemStoreMainBtn(Clone)[4]/btnSel");
        bench.Click("EditorViewStoreBuilding/buildingStore/grid/ItemButton(Clone)[1]");
        Assert.Equal(2, towers().Length);
        // The remove button shows each building's menu; its close button takes that building away.
        bench.Click("EditorViewInterface/btnRemoveBuilding");
        bench.Click("GameUIRoot/_editorMenuBuild/btnClose");
        BuildingBase tower = towers().Single();
        Assert.Equal((int)BuildingType.Tower2, tower.BuildingType);

        bench.Click("EditorViewInterface/btnSave");
        Assert.Equal(string.Empty, bench.Do("submit EditorViewSaveWindow/filePath"));
        Assert.Equal(string.Empty, bench.Do("type EditorViewSaveWindow/fileName j21.txt"));
        bench.Click("EditorViewSaveWindow/btnSave");

        string file = Path.Combine(bench.ResourcesPath, "MapData", "j21.txt");
        var saved = new BuildingMap().Load(file).Single(b => b.buildingType == (byte)BuildingType.Tower1 || b.buildingType == (byte)BuildingType.Tower2);
        Assert.Equal((byte)BuildingType.Tower2, saved.buildingType);
        Assert.Equal(tower.RootPostion.x, saved.position.x);
        Assert.Equal(tower.RootPostion.z, saved.position.z);

        // Another tower, then the saved map opened again: the map is the file's.
        bench.Click("EditorViewInterface/btnCreateBuilding");
        bench.Click("EditorViewStore/store/grid/ItemStoreMainBtn(Clone)[4]/btnSel");
        bench.Click("EditorViewStoreBuilding/buildingStore/grid/ItemButton(Clone)[0]");
        Assert.Equal(2, towers().Length);
        bench.Click("EditorViewInterface/btnOpen");
        Assert.Equal(string.Empty, bench.Do("submit EditorViewOpenWindow/filePath"));
        bench.Click("EditorViewOpenWindow/fileList/grid/EditorItemListButton(Clone)/btn");
        bench.Click("EditorViewOpenWindow/btnOpen");
        Assert.Equal((int)BuildingType.Tower2, towers().Single().BuildingType);
        Assert.Equal(saved.position.x, towers().Single().RootPostion.x);
    }

    [Fact]
    public void TheEditorChangesStageOnesMapAndTheStageLoadsIt()
    {
        bench.Start(SceneBuilder.EditorScene);
        bench.Click("EditorViewInterface/btnOpen");
        Assert.Equal(string.Empty, bench.Do("submit EditorViewOpenWindow/filePath"));
        Assert.Contains("EditorItemListButton(Clone)/txt label \"test_001.txt\"", GameHost.Show());
        bench.Click("EditorViewOpenWindow/fileList/grid/EditorItemListButton(Clone)/btn");
        bench.Click("EditorViewOpenWindow/btnOpen");
        Assert.Equal(5, Level.Instance.PlayerRole.BuildingList.Count); // the rows of MapData/maps/test_001.txt

        // A touch on open ground (the pointer goes there), a tower (it follows the pointer), a touch elsewhere puts it down.
        Assert.Equal(string.Empty, bench.Do("touch 300 200"));
        Assert.Equal(new Vector3(300, 200, 0), Input.mousePosition);
        bench.Click("EditorViewInterface/btnCreateBuilding");
        bench.Click("EditorViewStore/store/grid/ItemStoreMainBtn(Clone)[4]/btnSel");
        bench.Click("EditorViewStoreBuilding/buildingStore/grid/ItemButton(Clone)[2]");
        BuildingBase tower = Level.Instance.PlayerRole.BuildingList.Single(b => b.BuildingType == (int)BuildingType.Tower3);
        Assert.True(((Vector2)Camera.mainCamera.WorldToScreenPoint(tower.RootPostion) - new Vector2(300, 200)).magnitude < 30, "not made at the touch");
        Assert.Equal(string.Empty, bench.Do("touch 480 230"));
        Assert.True(((Vector2)Camera.mainCamera.WorldToScreenPoint(tower.RootPostion) - new Vector2(480, 230)).magnitude < 30, "not put down at the touch");

        bench.Click("EditorViewInterface/btnSave");
        Assert.Equal(string.Empty, bench.Do("submit EditorViewSaveWindow/filePath"));
        bench.Click("EditorViewSaveWindow/fileList/grid/EditorItemListButton(Clone)/btn");
        bench.Click("EditorViewSaveWindow/btnSave");
        // The stage loads its map as the attack scene does (Resources.Load("MapData/" + the stage's map)).
        var stage = new BuildingMap().LoadByTextAsset(Resources.Load("MapData/test_001") as TextAsset);
        Assert.Equal(6, stage.Count);
        Assert.Contains(stage, b => b.buildingType == (byte)BuildingType.Tower3 && b.position.x == tower.RootPostion.x && b.position.z == tower.RootPostion.z);
    }

    [Fact]
    public void GmCommandsAddResourcesAndEquipment()
    {
        bench.Start();
        ResourceManager resources = Level.Instance.PlayerRole.ResourceManager;
        int mana = resources.Mana;
        Assert.Equal("Rich 200  success\n", bench.Do("gm Rich 200"));
        Assert.Equal(mana + 200, resources.Mana);

        // Back home from another scene (as after a battle or a visit), the console still reaches the player's role.
        Level before = Level.Instance;
        Level.OnBackHome();
        Assert.True(bench.RunUntil(() => Level.Instance != null && Level.Instance != before && SessionJobsHost.AtHome(), 30), "not home again");
        resources = Level.Instance.PlayerRole.ResourceManager;
        mana = resources.Mana;
        bench.Do("gm Rich 100");
        Assert.Equal(mana + 100, resources.Mana);

        // Cg172 CreateEquipByName: the server keeps the piece as pending and sends it back (Gc171).
        Assert.Equal("item 24  success\n", bench.Do("gm item 24"));
        Assert.True(bench.RunUntil(() => Level.Instance.PlayerRole.InvetoryManager.HasPendingEquipment(), 10), "no pending equipment");
        // An old watch (luck 1 or 2): the server keeps the luck it was made with, which the client shows.
        float luck = bench.Player.PendingEquipment.First(p => p.Equip.EquipName == 24).Equip.PropertyList.Single(p => p.PropertyId == (int)EquipAttribute.AddLuck).PropertyValue;
        // Won at home, it pops up at once; the player sells it (and any a role of an earlier login asked for too).
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("ViewGamble/btnSell"), 10), "the piece was not shown");
        Assert.Contains("ItemHeroSkillProperty(Clone)[0]/value label \"[62ae37][aaff30]+" + luck + "[-][-]\"", GameHost.Show());
        while (bench.RunUntil(() => GameHost.Show().Contains("ViewGamble/btnSell"), 3))
            bench.Click("ViewGamble/btnSell");
        Assert.Empty(bench.Player.PendingEquipment);

        Assert.Equal("wrong msg type!bogus!\n", bench.Do("gm bogus"));
    }

    [Fact]
    public void AHeartbeatAfterALongQuietAndReLoginAfterAKickOrIdling()
    {
        bench.Start();
        long quiet = TimerManager.GetMillisecondFromNow() - 161000;
        PlayerNetStateManager.LastSendingMsgTimeForHeartbeat = quiet; // the last message went out 161 s ago
        Assert.Equal(string.Empty, bench.Do("touch 900 600"));
        Assert.True(bench.RunUntil(() => PlayerNetStateManager.LastSendingMsgTimeForHeartbeat > quiet + 160000, 10), "no heartbeat went out");

        // The account logs in elsewhere: the next message (a heartbeat) is answered with a kick (Gc126).
        int session = MapDataCollection.SessionId;
        bench.Player.SessionId = session + 1;
        bench.Server.Store.Save();
        PlayerNetStateManager.LastSendingMsgTimeForHeartbeat -= 161000;
        Assert.Equal(string.Empty, bench.Do("touch 900 600"));
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("\"HINT_SERVER_CONNECTION_LOST_CONTENT\""), 10), "no kick box");
        bench.Click("MessageBoxOkCancel(Clone)/btnOkCenter");
        Assert.True(bench.RunUntil(() => MapDataCollection.SessionId != session && SessionJobsHost.AtHome(), 60), "no new login after the kick");
        Assert.Equal(bench.Player.SessionId, MapDataCollection.SessionId);

        session = MapDataCollection.SessionId;
        PlayerNetStateManager.LastGameOperationiTime -= 121000; // no touch for two minutes
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("\"INFO_AFK\""), 10), "no idle box");
        bench.Click("MessageBoxOkCancel(Clone)/btnOkCenter");
        Assert.True(bench.RunUntil(() => MapDataCollection.SessionId != session && SessionJobsHost.AtHome(), 60), "no new login after idling");
        Assert.Equal(bench.Player.SessionId, MapDataCollection.SessionId);

        // The home button, for more than a minute by the clock the game reads (the pause it noted is dated back), then
        // back: it logs in again and the base is the same.
        session = MapDataCollection.SessionId;
        int buildings = Level.Instance.PlayerRole.BuildingList.Count;
        FieldInfo loaded = typeof(Level).GetField("_bInit", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.True(bench.RunUntil(() => (bool)loaded.GetValue(Level.Instance), 10), "the base did not finish loading");
        Assert.Equal(string.Empty, bench.Do("pause", 0));
        FieldInfo paused = typeof(Level).GetField("_lastPauseTime", BindingFlags.NonPublic | BindingFlags.Instance);
        paused.SetValue(Level.Instance, (long)paused.GetValue(Level.Instance) - 61000);
        Assert.Equal(string.Empty, bench.Do("resume"));
        Assert.True(bench.RunUntil(() => MapDataCollection.SessionId != session && SessionJobsHost.AtHome(), 60), "no new login after the pause");
        Assert.Equal(buildings, Level.Instance.PlayerRole.BuildingList.Count);
    }

    [Fact]
    public void AnUpgradeSchedulesItsFinishNotification()
    {
        bench.Start();
        Assert.True(bench.RunUntil(() => Level.Instance.gameScene.sceneMap.screenDrag.IsEnable(), 20), "the map takes no touch");
        BuildingBase main = Level.Instance.PlayerRole.BuildingList.Single(b => b.BuildingType == (int)BuildingType.Main);
        Vector3 screen = Camera.mainCamera.WorldToScreenPoint(main.RootPostion);
        Assert.Equal(string.Empty, bench.Do(FormattableString.Invariant($"touch {screen.x} {screen.y}")));
        bench.Click("ViewInterface/buildingFuncToolBar/grid/ItemFuncToolBtn(Clone)[1]/btn");
        bench.Click("ViewBuildingUpgrade/btnUpgrade");
        Assert.True(main.IsUpgrading());

        // The game keeps its local notifications in a list the operating system would be handed (nothing here).
        var pending = (System.Collections.Generic.List<LeNotification>)typeof(NotificationManager)
            .GetField("_leNotifications", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(NotificationManager.Instance);
        LeNotification finish = pending.Single(n => n.NoticeType == LeNotification.NotifyType.BuildFinish && n.KeyParam == main.id.ToString());
        Assert.InRange((finish.FireData - DateTime.Now).TotalSeconds, 50, 60); // the table's minute
        Assert.Contains(pending, n => n.NoticeType == LeNotification.NotifyType.ComeBackLater);

        // The player switches away: the game commits its notifications (those due already dropped); the upgrade's stays.
        Engine.Pause(true);
        bench.Host.Step();
        Engine.Pause(false);
        Assert.Contains(finish, pending);
    }
}
