using System;
using System.Linq;
using Message;
using Xunit;

/// <summary>
/// J14-J18 through the host as a player drives them from the program's start: the store, purchases and the
/// shield, VIP and buffs, the rank lists, titles and the nick name.
/// </summary>
[Collection("Engine")]
public sealed class StoreJobsTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own bench, which Dispose
    /// releases.
    /// </summary>
    readonly BattleJobsHost bench = new BattleJobsHost();

    public void Dispose()
    {
        bench.Dispose();
    }

    /// <summary>A click, then a second of frames for the screen to follow.</summary>
    void Tap(string path)
    {
        bench.Click(path);
        // The condition never holds, so RunUntil only runs out its one-unit timeout, which lets
        // the screen catch up before the next assertion reads it.
        bench.RunUntil(() => false, 1);
    }

    [Fact]
    public void CrystalPackPurchaseEndsUnpaidAndGrantsNothing()
    {
        bench.StartToHome();
        HomeJobsHost.CloseNotices(bench);
        Role role = Level.Instance.PlayerRole;

        Tap("ViewInterface/btnAddCrystal");
        Assert.Contains("treasureHint label \"CRYSTAL_500\"", GameHost.Show());
        Tap("ViewStoreBuilding/treasureStore/grid/ItemTreasureButton(Clone)[0]/btnSelect");

        // The pack stays unpaid: there are no crystals on either side, no purchase record and no
        // purchase waiting on Apple.
        Assert.Equal(0, role.Crystal);
        Assert.Equal(0, bench.Player.Info.RoleRecord.Crystal);
        Assert.Empty(IAPChecker.Instance.StoreData.records);
        Assert.False(Store.IsWaitingBuyResultFromApple);
    }

    [Fact]
    public void ShieldBoughtWithCrystalsIsActive()
    {
        bench.StartToHome();
        // The stored crystals are set to 300 before home loads. The later checks subtract the cost
        // of shield key 1, so a cost of 100 would leave 200.
        HomeJobsHost.ComeBack(bench, player => player.Info.RoleRecord.Crystal = 300);
        HomeJobsHost.CloseNotices(bench);
        Role role = Level.Instance.PlayerRole;
        Assert.Equal(300, role.Crystal);

        Tap("ViewInterface/btnAddShield");
        Tap("ViewStoreBuilding/shiledStore/grid/ItemShieldStoreButton(Clone)[0]/btnSelect");
        Tap("MessageBoxCost(Clone)/btnSubmit");
        var shield = CharacterDefineData.Instance.Manager.ShieldShopConfigData.GetPropertyByKeyName(1);
        // A false CanBuyShield marks the shield as active; the crystal check confirms that the
        // cost was taken.
        Assert.True(bench.RunUntil(() => !MapDataCollection.CanBuyShield && role.Crystal == 300 - shield.Cost, 10), "the shield was not bought");
        Assert.Equal(300 - shield.Cost, role.Crystal);
        Assert.Equal(300 - shield.Cost, bench.Player.Info.RoleRecord.Crystal);
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("ViewInterface/crystalLabel label \"" + (300 - shield.Cost) + "\""), 5),
            "the crystal count at home did not follow");
        long left = bench.Player.ShieldEndTime - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // Length is in hours and ShieldEndTime is in milliseconds. The window allows 0.1 hours of
        // elapsed time, so a length of 8 gives a range of 28,440,000 to 28,800,000 ms.
        Assert.InRange(left, (shield.Length - 0.1) * 3600000, shield.Length * 3600000);
        // The same window in seconds for the client's timer.
        Assert.InRange(MapDataCollection.TimerShieldLeft.RealTimeLeft, (shield.Length - 0.1) * 3600, shield.Length * 3600);
        Tap("ViewStoreBuilding/btnClose");
        Assert.DoesNotContain("shieldLabel label \"SHIELD_NONE\"", GameHost.Show());
    }

    [Fact]
    public void VipCardHeldOnTheServerShowsItsLevelAndBuffs()
    {
        bench.StartToHome();
        HomeJobsHost.ComeBack(bench, player =>
        {
            // The test's own call stands for a paid VIP card (the store never grants one).
            player.Vip = new GcVipInfo(1, 1, 100, 0, 0);
            // The end time is thirty days away, which puts GetRemainSeconds between 29 and 30 days
            // below.
            player.VipEndTime = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeMilliseconds();
        });
        HomeJobsHost.CloseNotices(bench);

        var level = CharacterDefineData.Instance.Manager.VipAffectContentData.GetPropertyByKeyName(1);
        // Single fails unless exactly one line of the dump shows the luck label.
        string luck = GameHost.Show().Split('\n').Single(l => l.Contains("ViewInterface/playerLuck "));
        // The label ends with "+", the level's LuckyEnhance and the colour-closing tag "[-]".
        Assert.EndsWith("+" + level.LuckyEnhance + "[-]\"", luck);
        Tap("ViewInterface/btnVip");
        Assert.Contains("ViewVipDetail/vipBenefit/CurrLevel label \"1\"", GameHost.Show());
        // The labelled button (GOON_VIP while the card lasts) opens the treasure store.
        Assert.Contains("ViewVipDetail/vipBenefit/BtnVipCharge/label label \"GOON_VIP\"", GameHost.Show());
        Tap("ViewVipDetail/vipBenefit/BtnVipCharge");
        Assert.Contains("treasureHint label \"CRYSTAL_500\"", GameHost.Show());
        Assert.Equal(1, VipManager.Instance.vipLevel);
        Assert.InRange(VipManager.Instance.GetRemainSeconds(), 29 * 86400, 30 * 86400);
        Assert.NotNull(GameBuffManager.Instance.GetBuff(AutoGenerate.Type.BufType.LootAmountEnhance));
    }

    [Fact]
    public void RankListShowsTheStoredPlayersByFame()
    {
        bench.StartToHome();
        // Rival gets 500 fame and a new clan named Pack. Save stores both before the rank list is
        // requested, and the assertions expect Rival in row 0, above the bench player.
        PlayerData rival = bench.AddPlayerLike(bench.Player, "Rival");
        rival.Info.RoleRecord.PlayerFame = 500;
        ClanData pack = bench.Server.Store.AddClan(new ClanInfoMacro { ClanName = "Pack", ClanIconType = 2 });
        pack.Members.Add(rival.Id);
        rival.ClanId = pack.Info.ClanId;
        bench.Server.Store.Save();
        HomeJobsHost.CloseNotices(bench);

        Tap("ViewInterface/btnFameInfo");
        // The list comes from the server, so the test waits up to ten time units for it.
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("PlayerName label \"Rival\""), 10), "the rank list did not come");
        string screen = GameHost.Show();
        Assert.Contains("ItemRankPlayer(Clone)[0]/PlayerName label \"Rival\"", screen);
        Assert.Contains("ItemRankPlayer(Clone)[0]/Fame label \"500\"", screen);
        Assert.Contains("ItemRankPlayer(Clone)[1]/PlayerName label \"" + bench.Player.Info.NickName + "\"", screen);
        // The rival's row shows his clan and no change of rank (a first list); its menu views his clan.
        Assert.Contains("ItemRankPlayer(Clone)[0]/ClanName label \"Pack\"", screen);
        Assert.DoesNotContain("SpriteChanged", screen);
        Tap("ViewRank/PanelRankPlayer/grid/ItemRankPlayer(Clone)[0]");
        // The popup's second entry opens the clan details.
        Tap("ViewRank/PanelRankPlayerPopupMenu/grid/ItemButton(Clone)[1]");
        Assert.Contains("ViewRank/PanelClanDetails/ClanName label \"Pack\"", GameHost.Show());
    }

    [Fact]
    public void FirstNickNameAndTitleAreStoredOnTheServer()
    {
        bench.StartToHome();
        // The name is asked for at a start after the tutorial is over.
        PlayerData player = bench.Player;
        bench.LogInAgain(() =>
        {
            // FinishEvent -1 marks the tutorial as over. With it saved, the next start asks for a
            // first nick name.
            player.Info.CurrentEvent.FinishEvent = -1;
            bench.Server.Store.Save();
        });
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("[ViewFirstNickName]"), 10), "the name was not asked for");
        // The host returns an empty string when the type command succeeds.
        Assert.Equal(string.Empty, bench.Host.Execute("type ViewFirstNickName/inputName Alice"));
        Tap("ViewFirstNickName/btnOk");
        Assert.True(bench.RunUntil(() => bench.Player.Info.NickName == "Alice", 10), "the server did not store the name");
        // Giving the first name counts as one rename.
        Assert.Equal(1, bench.Player.Info.CurrentEvent.RenameCount);
        Assert.Contains("ViewInterface/playerName label \"Alice\"", GameHost.Show());
        HomeJobsHost.CloseNotices(bench);

        Tap("ViewInterface/btnSettings");
        Tap("ViewOptionMyPlaytform/ButtonPlayerTitle");
        // The second title row selects title id 1. The name label then shows the title's tag ahead
        // of "Alice".
        Tap("ViewTitleSelection/TitleList/grid/ItemPlayerTitle(Clone)[1]/btnSelect");
        Assert.True(bench.RunUntil(() => TitleManager.Instance.CurrentPlayerTitleId == 1, 10), "the title was not taken");
        Assert.Equal(1, bench.Player.Title);
        Assert.Contains("LabelName label \"[FFFFFF]<TITLE_NEWCOMER>[-]Alice\"", GameHost.Show());
    }
}
