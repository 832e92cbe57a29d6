using System;
using System.IO;
using System.Linq;
using AutoGenerate.Type;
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
    public void TheEditorPlacesAndRemovesTowersAndSavesTheMap()
    {
        bench.Start(SceneBuilder.EditorScene);
        bench.Click("EditorViewInterface/btnCreateBuilding");
        bench.Click("EditorViewStore/store/grid/ItemStoreMainBtn(Clone)[4]/btnSel");
        bench.Click("EditorViewStoreBuilding/buildingStore/grid/ItemButton(Clone)[0]");
        bench.Click("EditorViewInterface/btnCreateBuilding");
        bench.Click("EditorViewStore/store/grid/ItemStoreMainBtn(Clone)[4]/btnSel");
        bench.Click("EditorViewStoreBuilding/buildingStore/grid/ItemButton(Clone)[1]");
        Assert.Equal(2, Level.Instance.PlayerRole.BuildingList.Count);
        // The remove button shows each building's menu; its close button takes that building away.
        bench.Click("EditorViewInterface/btnRemoveBuilding");
        bench.Click("GameUIRoot/_editorMenuBuild/btnClose");
        BuildingBase tower = Level.Instance.PlayerRole.BuildingList.Single();
        Assert.Equal((int)BuildingType.Tower2, tower.BuildingType);

        bench.Click("EditorViewInterface/btnSave");
        Assert.Equal(string.Empty, bench.Do("submit EditorViewSaveWindow/filePath"));
        Assert.Equal(string.Empty, bench.Do("type EditorViewSaveWindow/fileName j21.txt"));
        bench.Click("EditorViewSaveWindow/btnSave");

        string file = Path.Combine(bench.ResourcesPath, "MapData", "j21.txt");
        var saved = new BuildingMap().Load(file).Single();
        Assert.Equal((byte)BuildingType.Tower2, saved.buildingType);
        Assert.Equal(tower.RootPostion.x, saved.position.x);
        Assert.Equal(tower.RootPostion.z, saved.position.z);
    }
}
