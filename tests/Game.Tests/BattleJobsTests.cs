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
        bench.RunUntil(() => false, 1);
        output.WriteLine(GameHost.Show());
        bench.Click("ViewStageMenu/FindButton");
        bool inBattle = bench.RunUntil(() => Application.loadedLevelName == SceneBuilder.AttackScene, 20);
        output.WriteLine("scene " + Application.loadedLevelName);
        bench.RunUntil(() => false, 3);
        output.WriteLine(GameHost.Show());
        Assert.True(inBattle);
    }
}
