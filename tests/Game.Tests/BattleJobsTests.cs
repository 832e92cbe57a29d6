using System;
using System.Linq;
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
        bench.StartToHome();
        PlayerData attacker = bench.Player;
        PlayerData defender = bench.AddPlayerLike(attacker, "defender");
        bench.LogInAgain(() => bench.GiveArmy(attacker, 20));

        bench.Click("ViewInterface/btnAttack");
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("[ViewStageMenu]"), 5), "no battle menu");
        bench.Click("ViewStageMenu/FindButton");
        Assert.True(bench.RunUntil(() => Application.loadedLevelName == SceneBuilder.AttackScene && Level.Instance != null
            && GameHost.Show().Contains("targetName label \"defender\""), 30), "the search did not lead to the defender's base");
        bench.RunUntil(() => false, 2);
        // Taps on open ground around the base, one footman each.
        for (int i = 0; i < 20; i++)
        {
            var point = new[] { (683, 320), (480, 218), (480, 422), (276, 320) }[i % 4];
            bench.Touch(point.Item1, point.Item2);
            bench.RunUntil(() => false, 0.1);
        }
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("[ViewBattleEndReport]"), 200), "the battle did not end");
        Assert.Contains("title label \"VICTORY\"", GameHost.Show());
        Func<BattleData> battleOf = () => bench.Server.Store.Battles.SingleOrDefault(b => b.AttackerId == attacker.Id && b.DefenderId == defender.Id);
        Assert.True(bench.RunUntil(() => battleOf()?.Reported == true && battleOf().OpData != null, 20), "no report reached the server");

        // The server holds the report (Cg201: a victory, 3 stars, loot) and the replay (Cg203); the fame won is stored.
        BattleData battle = battleOf();
        Assert.True(battle.Report.BVictory);
        Assert.Equal(3, battle.Report.Star);
        Assert.True(battle.Report.LootGold + battle.Report.LootEnergy > 0);
        Assert.NotNull(battle.OpData);
        Assert.True(attacker.Fame > 0);

        // Continue opens once the counters and stars have played.
        bench.RunUntil(() => false, 5);
        bench.Click("ViewBattleEndReport/btnContinue");
        Assert.True(bench.RunUntil(BattleJobsHost.AtHome, 60), "no way back home");
    }
}
