using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// J1 through the host's own boot: a new player gets an account id from the server stand-in (started
/// in-process), the tables load, it logs in (Cg101 → Gc102 + Gc104) and the home scene places the starter base.
/// In the "Engine" collection: the tests that use the engine's state and the table files run one at a time.
/// </summary>
[Collection("Engine")]
public sealed class HostBootTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "host-boot-test-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(folder, true);
    }

    [Fact]
    public void NewPlayerBootsToTheHomeBase()
    {
        int port = Loopback.FreePort();
        var options = new HostOptions { ServerPort = port, DataPath = Path.Combine(folder, "client") };
        using (var server = new StandInServer(port, Path.Combine(folder, "server"), options.ResourcesPath))
        {
            server.Start();
            var host = new GameHost(options);
            host.Start();

            bool home = host.RunUntil(() => Application.loadedLevelName == SceneBuilder.HomeScene
                && UIManager.Instance != null && UIManager.Instance.IsInterFaceView(), TimeSpan.FromSeconds(60));

            Assert.True(home, "the home scene did not finish loading");
            PlayerData player = server.Store.FindByPgid(LocalDataMap.recordAccount.Pgid.ToString());
            Assert.Equal(player.Id, MapDataCollection.PlayerId);
            var buildings = Level.Instance.PlayerRole.BuildingList;
            Assert.Equal(new[] { 1, 2, 3, 4, 7, 21 }, buildings.Select(b => b.BuildingType).OrderBy(t => t));
            Assert.All(buildings, b => Assert.Equal(1, b.BuildingLevel));
            Assert.Contains("[ViewInterface]", GameHost.Show());
        }
    }
}
