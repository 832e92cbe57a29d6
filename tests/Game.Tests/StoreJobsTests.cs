using System;
using Xunit;

/// <summary>
/// J14-J18 through the host as a player drives them from the program's start: the store, purchases and the
/// shield, VIP and buffs, the rank lists, titles and the nick name.
/// </summary>
[Collection("Engine")]
public sealed class StoreJobsTests : IDisposable
{
    readonly BattleJobsHost bench = new BattleJobsHost();

    public void Dispose()
    {
        bench.Dispose();
    }

    /// <summary>A click, then a second of frames for the screen to follow.</summary>
    void Tap(string path)
    {
        bench.Click(path);
        bench.RunUntil(() => false, 1);
    }

    [Fact]
    public void CrystalPackPurchaseEndsUnpaidAndGrantsNothing()
    {
        bench.StartToHome();
        Role role = Level.Instance.PlayerRole;

        Tap("ViewInterface/btnAddCrystal");
        Assert.Contains("treasureHint label \"CRYSTAL_500\"", GameHost.Show());
        Tap("ViewStoreBuilding/treasureStore/grid/ItemTreasureButton(Clone)[0]/btnSelect");

        Assert.Equal(0, role.Crystal);
        Assert.Equal(0, bench.Player.Info.RoleRecord.Crystal);
        Assert.Empty(IAPChecker.Instance.StoreData.records);
        Assert.False(Store.IsWaitingBuyResultFromApple);
    }

    [Fact]
    public void ShieldBoughtWithCrystalsIsActive()
    {
        bench.StartToHome();
        PlayerData player = bench.Player;
        bench.LogInAgain(() =>
        {
            player.Info.RoleRecord.Crystal = 300;
            bench.Server.Store.Save();
        });
        Role role = Level.Instance.PlayerRole;
        Assert.Equal(300, role.Crystal);

        Tap("ViewInterface/btnAddShield");
        Tap("ViewStoreBuilding/shiledStore/grid/ItemShieldStoreButton(Clone)[0]/btnSelect");
        Tap("MessageBoxCost(Clone)/btnSubmit");
        Assert.True(bench.RunUntil(() => !MapDataCollection.CanBuyShield, 10), "the shield was not bought");

        var shield = CharacterDefineData.Instance.Manager.ShieldShopConfigData.GetPropertyByKeyName(1);
        Assert.Equal(300 - shield.Cost, role.Crystal);
        Assert.Equal(300 - shield.Cost, bench.Player.Info.RoleRecord.Crystal);
        long left = bench.Player.ShieldEndTime - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        Assert.InRange(left, (shield.Length - 0.1) * 3600000, shield.Length * 3600000);
        Assert.InRange(MapDataCollection.TimerShieldLeft.RealTimeLeft, (shield.Length - 0.1) * 3600, shield.Length * 3600);
        Tap("ViewStoreBuilding/btnClose");
        Assert.DoesNotContain("shieldLabel label \"SHIELD_NONE\"", GameHost.Show());
    }
}
