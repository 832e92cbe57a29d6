using System;
using System.Linq;
using System.Text.RegularExpressions;
using Message;
using UnityEngine;
using Xunit;

/// <summary>
/// J6-J9 through the host as a player drives them: attacking another stored player's base, a stage battle,
/// the replay of a battle and the battle log with its visit.
/// </summary>
[Collection("Engine")]
public sealed class BattleJobsTests : IDisposable
{
    readonly BattleJobsHost bench = new BattleJobsHost();
    public void Dispose()
    {
        bench.Dispose();
    }

    [Fact]
    public void AttackOnAnotherPlayersBaseIsReportedWithStarsAndLoot()
    {
        (PlayerData attacker, PlayerData defender, BattleData battle) = WinAnAttack(true);

        // The server holds the report (Cg201: a victory, 3 stars, loot) and the replay (Cg203); the fame won is stored.
        Assert.True(battle.Report.BVictory);
        Assert.Equal(3, battle.Report.Star);
        Assert.True(battle.Report.LootGold + battle.Report.LootEnergy > 0);
        Assert.NotNull(battle.OpData);
        Assert.True(attacker.Fame > 0);
        Assert.True(defender.Fame == 0);
        // The attacker's storages hold the loot: gold up to the main building's 1000 (the two searches paid), mana
        // in the mana storage's room too, with the VIP 2 bonus (a tenth), one of the day's 10 uses; his camp lacks the
        // troops deployed.
        Assert.Equal(1000, MainBuilding(attacker).Gold);
        Assert.Equal(1000 + battle.Report.LootEnergy + Convert.ToInt32(battle.Report.LootEnergy * 0.1f), attacker.Info.ResourceProducingRecords.Sum(r => r.Energy));
        Assert.Equal(9, GameBuffManager.Instance.GetBuff(AutoGenerate.Type.BufType.LootAmountEnhance).effects[0].remainCount);
        Assert.Equal(20 - battle.Report.DropedTroopInfoList.Sum(t => t.Number), Footmen(attacker));
        // The piece dropped (the luck makes it 99 % likely) was put in the bag beside the lucky one.
        Assert.Equal(2, attacker.Info.RoleRecord.EquipmentInfoList.Length);
        // The hero keeps the experience the report shows with the VIP 2 bonus (a fifth), one of the day's 10 uses;
        // at home after a re-login too.
        int heroExp = battle.Report.HeroGetExp + Convert.ToInt32(battle.Report.HeroGetExp * 0.2f);
        Assert.Equal(heroExp, attacker.Info.RoleRecord.HeroInfoList[0].CurrentExp);
        bench.LogInAgain(() => { });
        Assert.Equal(heroExp, Level.Instance.PlayerRole.CurActiveHero.CurrentExp);
        Assert.Equal(9, GameBuffManager.Instance.GetBuff(AutoGenerate.Type.BufType.HeroPvpExpEnhance).effects[0].remainCount);
    }

    [Fact]
    public void AnAttackLeftMidwayIsReportedWithoutTheHeroOfTheAttackBefore()
    {
        (PlayerData attacker, PlayerData defender, BattleData first) = WinAnAttack(true);
        Assert.NotNull(first.Report.DropedHeroInfo);

        // A second attack, footmen alone, left mid-battle: the pause saves the battle, then the game logs in again.
        bench.LogInAgain(() => bench.GiveArmy(attacker, 20));
        bench.Click("ViewInterface/btnAttack");
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("[ViewStageMenu]"), 5), "no battle menu");
        bench.Click("ViewStageMenu/FindButton");
        Assert.True(bench.RunUntil(() => Application.loadedLevelName == SceneBuilder.AttackScene && Level.Instance != null
            && GameHost.Show().Contains("targetName label \"defender\""), 30), "the second attack did not open");
        bench.RunUntil(() => false, 2);
        bench.Click("AttackViewInterface/dropTroopList/grid/ItemDropTroopBtn(Clone)[0]/btnInfo");
        bench.Touch(683, 320);
        bench.RunUntil(() => false, 0.5);
        Assert.Equal(string.Empty, bench.Host.Execute("pause"));
        Assert.Equal(string.Empty, bench.Host.Execute("resume"));
        bench.LogInAgain(() => { });

        // At home the second battle is reported from the save, with no hero dropped.
        BattleData second = bench.Server.Store.Battles.Last(b => b.AttackerId == attacker.Id && b.DefenderId == defender.Id);
        Assert.NotSame(first, second);
        Assert.True(bench.RunUntil(() => second.Reported, 10), "the second battle was not reported");
        Assert.Null(second.Report.DropedHeroInfo);
    }

    static RecordResourceProducingMacro MainBuilding(PlayerData player)
    {
        return player.Info.ResourceProducingRecords.Single(r => r.Uid == 1);
    }

    static int Footmen(PlayerData player)
    {
        return player.Info.TroopProducedRecords.Sum(c => c.TroopTypeList.Select((t, i) => t.Value == 1 ? c.TroopNumList[i].Value : 0).Sum());
    }

    [Fact]
    public void StageBattleIsWonAndItsStarsKept()
    {
        bench.StartToHome();
        PlayerData player = bench.Player;
        bench.LogInAgain(() => bench.GiveArmy(player, 20));

        WinFromTheBattleMenu("ViewStageMenu/stageButtons0", "[AttackViewInterface]");
        int deployed = int.Parse(Regex.Match(GameHost.Show(), "dropedTroopList/grid/ItemTroopTrainedSlot\\(Clone\\)\\[0\\]/trainingNumber label \"x(\\d+)").Groups[1].Value);
        bench.Gm("item 1");
        bench.RunUntil(() => false, 5);
        // The piece won waits behind the report; sold, the player goes home.
        bench.Click("ViewBattleEndReport/btnContinue");
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("equipName label \"ITEM_shabby_robe\""), 10), "the won piece was not shown");
        bench.Click("ViewGamble/btnSell");
        Assert.True(bench.RunUntil(BattleJobsHost.AtHome, 60), "no way back home");

        // The first stage (id 0) is stored finished with its 3 stars (CgRecordStageLevelInfo).
        Assert.True(bench.RunUntil(() => bench.Player.Info.RoleRecord.StageLevelInfoList.Any(s => s.Uid == 0 && s.IsFinish && s.StarNumber == 3), 10),
            "the server did not store the stage's stars");
        Assert.Equal(20 - deployed, Footmen(bench.Player));
    }

    /// <summary>
    /// The battle menu's button, the battle scene (once the screen shows what is expected), footmen deployed, a victory.
    /// </summary>
    void WinFromTheBattleMenu(string button, string expected, Action beforeDeploying = null)
    {
        bench.Click("ViewInterface/btnAttack");
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("[ViewStageMenu]"), 5), "no battle menu");
        bench.Click(button);
        Assert.True(bench.RunUntil(() => Application.loadedLevelName == SceneBuilder.AttackScene && Level.Instance != null
            && GameHost.Show().Contains(expected), 30), "the battle did not open: " + expected);
        beforeDeploying?.Invoke();
        DeployFootmen();
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("[ViewBattleEndReport]"), 200), "the battle did not end");
        Assert.Contains("title label \"VICTORY\"", GameHost.Show());
        // The map shows the base attacked (the attacker's own has no gold mine in this scene), its buildings fallen.
        Assert.Matches("\n  GoldMine level 1 \\(destroyed\\) at \\d+ \\d+\n", GameHost.Show());
    }

    /// <summary>Taps on open ground around the base, one footman each.</summary>
    void DeployFootmen()
    {
        bench.RunUntil(() => false, 2);
        for (int i = 0; i < 20; i++)
        {
            var point = new[] { (683, 320), (480, 218), (480, 422), (276, 320) }[i % 4];
            bench.Touch(point.Item1, point.Item2);
            bench.RunUntil(() => false, 0.1);
        }
    }

    [Fact]
    public void TheBattleLogListsTheRaidAndTheRaidersBaseCanBeVisited()
    {
        OpenTheLogOfARaid();
        Assert.Contains("ItemMsgBattleLogInfo(Clone)[1]/attackerName label \"older raider\"", GameHost.Show());

        // A tap on the top row shows the visit button (the eye); it asks for the raider's base (Cg214 → Gc215).
        bench.Click("ViewMsgCenter/panelBattleLogList/grid/ItemMsgBattleLogInfo(Clone)[0]");
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("panelBattleLogList/ButtonEye"), 5), "no visit button");
        bench.Click("ViewMsgCenter/panelBattleLogList/ButtonEye");
        Assert.True(bench.RunUntil(() => Application.loadedLevelName == SceneBuilder.VisitScene
            && GameHost.Show().Contains("[ViewOtherPlayerInterface]"), 30), "the visit did not open");
        Assert.Contains("ViewOtherPlayerInterface/playerName label \"raider\"", GameHost.Show());
        bench.Click("ViewOtherPlayerInterface/btnReturnHome");
        Assert.True(bench.RunUntil(BattleJobsHost.AtHome, 60), "no way back home");
    }

    [Fact]
    public void TheReplayOfARaidPlaysToItsEnd()
    {
        OpenTheLogOfARaid();

        bench.Click("ViewMsgCenter/panelBattleLogList/grid/ItemMsgBattleLogInfo(Clone)[0]/btnReplay");
        Assert.True(bench.RunUntil(() => Application.loadedLevelName == SceneBuilder.ReplayScene
            && GameHost.Show().Contains("[ReplayViewInterface]"), 30), "the replay did not open");
        // 1X → 2X → 4X
        bench.Click("ReplayViewInterface/btnX");
        bench.Click("ReplayViewInterface/btnX");
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("xType label \"REPLAY_PLAYAGAIN\""), 60), "the replay did not end");
        string screen = GameHost.Show();
        Assert.Contains("ReplayViewInterface/overallDamage label \"100%\"", screen);
        Assert.Contains("ReplayViewInterface/damageStars2 sprite Star2\n", screen);
        bench.Click("ReplayViewInterface/btnReturnHome");
        Assert.True(bench.RunUntil(BattleJobsHost.AtHome, 60), "no way back home");
    }

    /// <summary>
    /// J6 as a player does it: the battle menu, search, the other base, footmen (and a hero) deployed by taps, the end
    /// report, a piece won put in the bag; then back home.
    /// </summary>
    (PlayerData attacker, PlayerData defender, BattleData battle) WinAnAttack(bool withHero = false)
    {
        bench.StartToHome();
        PlayerData attacker = bench.Player;
        PlayerData defender = bench.AddPlayerLike(attacker, "defender");
        bench.LogInAgain(() =>
        {
            bench.GiveArmy(attacker, 20);
            if (!withHero)
                return;
            // A hero with its shrine, VIP 2 for a day and a piece of great luck in the bag.
            HomeJobsHost.AddBuilding(attacker, 10, 1, -20, 20, 400);
            attacker.Info.RoleRecord.HeroInfoList = new[] { new RecordHeroInfoMacro(1, 400, 0, 40, 40, 1, 0, 24, 1, 0, 0, 0, 400, 1, -1, 1, 1) };
            attacker.Info.RoleRecord.CurrentActiveHeroName = 1;
            attacker.Info.RoleRecord.EquipmentInfoList = new[] { new RecordEquipmentInfoMacro(1, 1, new[] { new EquipmentPropertyMacro((int)AutoGenerate.Type.EquipAttribute.AddLuck, 100000) }) };
            attacker.Vip = new GcVipInfo(1, 2, 500, 0, 0);
            attacker.VipEndTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 86400000;
            bench.Server.Store.Save();
        });

        WinFromTheBattleMenu("ViewStageMenu/FindButton", "targetName label \"defender\"", () =>
        {
            // Next: a second search (the defender again, the first battle cancelled), each paid 50 gold once.
            Level searched = Level.Instance;
            bench.Click("AttackViewInterface/btnNextPlayer");
            Assert.True(bench.RunUntil(() => Level.Instance != searched && Level.Instance != null && Application.loadedLevelName == SceneBuilder.AttackScene
                && GameHost.Show().Contains("targetName label \"defender\""), 30), "no second search");
            Assert.Equal(900, MainBuilding(attacker).Gold);
            if (withHero)
            {
                // A hero dropped at once is not taken: the scene waits as DeployFootmen does.
                bench.RunUntil(() => false, 2);
                bench.Click("AttackViewInterface/dropHero");
                bench.Touch(683, 320);
                bench.Click("AttackViewInterface/dropTroopList/grid/ItemDropTroopBtn(Clone)[0]/btnInfo");
            }
        });
        Func<BattleData> battleOf = () => bench.Server.Store.Battles.SingleOrDefault(b => b.AttackerId == attacker.Id && b.DefenderId == defender.Id && !b.Cancelled);
        Assert.True(bench.RunUntil(() => battleOf()?.Reported == true && battleOf().OpData != null, 20), "no report reached the server");

        // Continue opens once the counters and stars have played; the report's labels hold the loot and fame won.
        bench.RunUntil(() => false, 5);
        string report = GameHost.Show();
        Assert.Contains("ViewBattleEndReport/gold label \"" + battleOf().Report.LootGold + "\"", report);
        Assert.Contains("ViewBattleEndReport/energy label \"" + battleOf().Report.LootEnergy + "\"", report);
        Assert.Contains("ViewBattleEndReport/fame label \"" + BattleLogManager.AdjustBattleFame(battleOf().FameWin, 3) + "\"", report);
        bench.Click("ViewBattleEndReport/btnContinue");
        bench.RunUntil(() => Application.loadedLevelName != SceneBuilder.AttackScene || GameHost.Show().Contains("ViewGamble/btnPutToBag"), 10);
        if (Application.loadedLevelName == SceneBuilder.AttackScene)
            bench.Click("ViewGamble/btnPutToBag");
        Assert.True(bench.RunUntil(BattleJobsHost.AtHome, 60), "no way back home");
        return (attacker, defender, battleOf());
    }

    /// <summary>
    /// A raid on the player's base, with its report and replay, then the message centre's battle log (Cg216 → Gc207).
    /// The raid is the attack the player has just won, told from the other side: the two bases are alike.
    /// </summary>
    void OpenTheLogOfARaid()
    {
        (PlayerData player, PlayerData other, BattleData battle) = WinAnAttack();
        other.Info.NickName = "raider";
        PlayerData older = bench.AddPlayerLike(other, "older raider");
        bench.LogInAgain(() =>
        {
            battle.AttackerId = other.Id;
            battle.DefenderId = player.Id;
            // an older raid, listed under it
            BattleData before = bench.Server.Store.AddBattle(older.Id, player.Id, battle.Time - 60000);
            before.Reported = true;
            before.Report = battle.Report;
            bench.Server.Store.Save();
        });
        bench.Click("ViewInterface/btnMessages");
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("attackerName label \"raider\""), 10), "the log does not list the raid");
        Assert.Contains("ItemMsgBattleLogInfo(Clone)[0]/result label \"DEFENSE_FAILED\"", GameHost.Show());
    }
}
