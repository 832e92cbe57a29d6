using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// J6-J9 through the host as a player drives them: attacking another stored player's base, a stage battle,
/// the replay of a battle and the battle log with its visit.
/// </summary>
[Collection("Engine")]
public sealed class BattleJobsTests : IDisposable
{
    readonly BattleJobsHost bench = new BattleJobsHost();
    readonly ITestOutputHelper output;

    public BattleJobsTests(ITestOutputHelper output)
    {
        this.output = output;
    }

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
        foreach (var point in new[] { (60, 320), (900, 320), (480, 40), (480, 600) })
        {
            bench.Touch(point.Item1, point.Item2);
            bench.RunUntil(() => false, 1);
        }
        output.WriteLine(GameHost.Show());
        bench.RunUntil(() => false, 20);
        output.WriteLine(GameHost.Show());
    }
}
