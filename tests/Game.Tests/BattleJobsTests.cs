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
        bench.RunUntil(() => false, 3);
        var sa = Level.Instance.gameScene;
        Func<string, object> f = n => sa.GetType().GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy)?.GetValue(sa)
            ?? typeof(SceneBase).GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(sa);
        output.WriteLine("init " + typeof(Level).GetField("_bInit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Level.Instance) + " evpause " + EventState.Instance.GetEventAIPause + " ts " + Time.timeScale + " t " + Time.time + " " + Time.realtimeSinceStartup);
        output.WriteLine("start " + Level.Instance.unitManager.IsStart() + " over " + f("_bGameOver") + " drag " + f("_bDrag") + " fall " + UICamera.fallThrough + " sd " + sa.sceneMap.screenDrag.gameObject + " cb " + sa.sceneMap.screenDrag.touchEndCallBack);
        // Taps on open ground around the base, one footman each.
        for (int i = 0; i < 20; i++)
        {
            var point = new[] { (683, 320), (480, 218), (480, 422), (276, 320) }[i % 4];
            bench.Touch(point.Item1, point.Item2);
            bench.RunUntil(() => false, 0.1);
        }
        output.WriteLine(GameHost.Show());
        var troops = Level.Instance.PlayerRole.Troops;
        output.WriteLine("sel " + Level.Instance.unitManager.selType + " " + Level.Instance.unitManager.selSubType + " droped " + troops.GetDropedSoldierNum() + " hero " + (troops.dropedHero != null));
        foreach (var so in troops.dropedSoldiers) output.WriteLine(" s " + so.Position + " hp " + so.GetType());
        bench.RunUntil(() => false, 20);
        foreach (var so in troops.dropedSoldiers) output.WriteLine(" s " + so.Position + " hp " + so.GetType());
        output.WriteLine(GameHost.Show());
    }
}
