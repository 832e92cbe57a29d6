using System;
using System.Linq;
using Xunit;

/// <summary>
/// J10-J13 through the host as a player drives them from the program's start: clans, heroes, inventory and
/// equipment, quests and achievements.
/// </summary>
[Collection("Engine")]
public sealed class HomeJobsTests : IDisposable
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
    public void CompletedQuestIsClaimedForItsTableReward()
    {
        bench.StartToHome();
        Role role = Level.Instance.PlayerRole;
        float mana = role.ResourceManager.Mana;

        // Quest 2 (upgrade a gold mine) is done by the starter base; its row has the claim button.
        Tap("ViewInterface/btnQuest");
        Tap("ViewQuest/Table/00/GridAnchor/grid/ItemQuestItem(Clone)[1]/BtnClam");
        Assert.True(bench.RunUntil(() => bench.Player.Quests.All(q => q.QuestId != 2), 10), "the server did not take the claim");
        bench.RunUntil(() => false, 1);

        var define = CharacterDefineData.Instance.Manager.CommonQuestDefineData.GetPropertyByKeyName(2);
        Assert.Equal(define.BonusCrystal, bench.Player.Info.RoleRecord.Crystal);
        Assert.Equal(define.BonusCrystal, role.Crystal);
        Assert.Equal(mana + define.BonusEnergy, role.ResourceManager.Mana);
        Assert.Contains(bench.Player.Quests, q => q.QuestId == 3);
        Assert.Contains("ViewRewards/Title label \"QUEST_REWARDS\"", GameHost.Show());
    }
}
