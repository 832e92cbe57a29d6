using System;
using System.Linq;
using Message;
using UnityEngine;
using Xunit;

/// <summary>
/// J10-J13 through the host as a player drives them from the program's start: clans, heroes, inventory and
/// equipment, quests and achievements.
/// </summary>
[Collection("Engine")]
public sealed class HomeJobsTests : IDisposable
{
    readonly BattleJobsHost bench = new BattleJobsHost();

    public HomeJobsTests()
    {
        // Each test starts the program anew (a cold start logs in), whatever an earlier test left in the game.
        Level.bNeedLogin = true;
    }

    public void Dispose()
    {
        bench.Dispose();
        UnityEngine.Engine.Reset();
    }

    /// <summary>A click, then a second of frames for the screen to follow.</summary>
    void Tap(string path)
    {
        string answer = bench.Host.Execute("click " + path);
        Assert.True(answer.Length == 0, answer + GameHost.Show());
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

    [Fact]
    public void HeroIsHiredAtTheShrineAndKept()
    {
        bench.StartToHome();
        PlayerData player = HomeJobsHost.ComeBack(bench, p => HomeJobsHost.AddBuilding(p, 10, 1, -20, 20, 400));
        bench.RunUntil(() => false, 4);
        Role role = Level.Instance.PlayerRole;
        int gold = role.ResourceManager.Gold;

        HomeJobsHost.TapBuilding(bench, 10);
        Tap("ViewInterface/buildingFuncToolBar/grid/ItemFuncToolBtn(Clone)[2]/btn");
        Tap("ViewHeroHire/heroButtons/grid/ItemHeroButton(Clone)[0]/btnBuy");
        Tap("MessageBoxCost(Clone)/btnSubmit");

        var swordman = CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName(AutoGenerate.Type.HeroName.Swordman);
        Assert.True(role.GetHeroSummonManager().ExistHero(AutoGenerate.Type.HeroName.Swordman));
        Assert.Equal(gold - swordman.HireCost, role.ResourceManager.Gold);

        // The next save (here: the player switches away from the game) stores the hero; logging in again
        // brings the base back with it.
        Engine.Pause(true);
        bench.RunUntil(() => player.Info.RoleRecord.HeroInfoList.Length > 0, 5);
        Engine.Pause(false);
        bench.LogInAgain(() => { });
        RoleRecordMacro stored = player.Info.RoleRecord;
        Assert.Contains(stored.HeroInfoList, h => h.HeroName == (int)AutoGenerate.Type.HeroName.Swordman && h.Level == 1);
        Assert.Equal((int)AutoGenerate.Type.HeroName.Swordman, stored.CurrentActiveHeroName);
        Assert.Equal((int)AutoGenerate.Type.HeroName.Swordman, (int)Level.Instance.PlayerRole.CurActiveHero.HeroName);
    }

    [Fact]
    public void WonEquipmentGoesToTheBagAndTheBagIsExpanded()
    {
        bench.StartToHome();
        // A returning player with crystals and a piece of equipment won in an attack, not yet taken.
        PlayerData player = HomeJobsHost.ComeBack(bench, p =>
        {
            p.Info.RoleRecord.Crystal = 50;
            p.PendingEquipment = new[] { new UntreatedEquipMacro((int)InventoryManager.InventorySourceType.Attack,
                new RecordEquipmentInfoMacro(7, (int)AutoGenerate.Type.EquipName.silver_chainmail, new EquipmentPropertyMacro[0])) };
        });

        // The loot pops up at home; once shown, the player keeps it.
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("ViewGamble/btnPutToBag"), 10), "the won equipment was not shown");
        Tap("ViewGamble/btnPutToBag");
        Assert.Empty(player.PendingEquipment);
        Assert.Contains(player.Info.RoleRecord.EquipmentInfoList, e => e.EquipId == 7 && e.EquipName == (int)AutoGenerate.Type.EquipName.silver_chainmail);

        Tap("ViewInterface/btnInventory");
        string screen = GameHost.Show();
        Assert.Contains("ITEM_silver_chainmail", screen);
        Assert.Contains("ViewInventoryMain/labelQuantity label \"1/2\"", screen);

        // One more slot, at the table's price.
        Tap("ViewInventoryMain/btnExpandBag");
        Tap("MessageBoxCost(Clone)/btnSubmit");
        int cost = CharacterDefineData.Instance.Manager.TokenExpandInventoryCapacityData.GetPropertyByKeyName(3).ExpandTokenCost;
        Assert.Contains("ViewInventoryMain/labelQuantity label \"1/3\"", GameHost.Show());
        Assert.Equal(50 - cost, Level.Instance.PlayerRole.Crystal);
        Assert.Equal(50 - cost, player.Info.RoleRecord.Crystal);
        Assert.Equal(3, player.Info.RoleRecord.MaxEquipmentCount);
    }

    [Fact]
    public void ClanIsCreatedAndChattedIn()
    {
        bench.StartToHome();
        PlayerData player = HomeJobsHost.ComeBack(bench, p => { });
        HomeJobsHost.CloseNotices(bench);

        // Messages, the clan tab, join: the clan screen, whose create tab takes a name.
        Tap("ViewInterface/btnMessages");
        Tap("ViewMsgCenter/btnClanEvent");
        Tap("ViewMsgCenter/PanelNoClanMsg/ButtonJoin");
        Tap("ViewClanCreate/btnClanCreate");
        Assert.Equal(string.Empty, bench.Host.Execute("type ViewClanCreate/panelClanCreate/InputName Wolves"));
        Tap("ViewClanCreate/panelClanCreate/ButtonSubmit");

        ClanData clan = Assert.Single(bench.Server.Store.Clans);
        Assert.Equal("Wolves", clan.Info.ClanName);
        Assert.Equal(new[] { player.Id }, clan.Members);
        Assert.Equal(clan.Info.ClanId, player.ClanId);
        Assert.True(Level.Instance.PlayerRole.ClanManager.HasClan());

        Tap("ViewInterface/btnMessages");
        Tap("ViewMsgCenter/btnClanChat");
        Assert.Equal(string.Empty, bench.Host.Execute("type ViewMsgCenter/PanelClanChat/InputMessage Hello clan"));
        Tap("ViewMsgCenter/PanelClanChat/ButtonSend");
        Assert.Contains(clan.Chat, m => m.ChatText == "Hello clan" && m.SourcePlayerId == player.Id);
        Assert.Contains(MailBoxManager.Instance.ClanEventBox.ChatList, m => m.ChatText == "Hello clan");
    }

    [Fact]
    public void ClanIsJoinedFromTheListAndLeft()
    {
        bench.StartToHome();
        ClanData bears = null;
        PlayerData player = HomeJobsHost.ComeBack(bench, p =>
        {
            PlayerData chief = bench.AddPlayerLike(p, "bear-chief");
            bears = bench.Server.Store.AddClan(new ClanInfoMacro { ClanName = "Bears", JoinCondation = (int)ClanManager.JoinInCondation.free });
            bears.Members.Add(chief.Id);
            bears.Managers.Add(chief.Id);
            chief.ClanId = bears.Info.ClanId;
        });
        HomeJobsHost.CloseNotices(bench);

        Tap("ViewInterface/btnMessages");
        Tap("ViewMsgCenter/btnClanEvent");
        Tap("ViewMsgCenter/PanelNoClanMsg/ButtonJoin");
        Assert.Contains("ViewClanCreate/panelClanJoin/grid/ItemClanInfo(Clone)/clanName label \"Bears\"", GameHost.Show());
        Tap("ViewClanCreate/panelClanJoin/grid/ItemClanInfo(Clone)");
        Tap("ViewClanCreate/panelClanDetails/ButtonJoin");
        Assert.Equal(bears.Info.ClanId, player.ClanId);
        Assert.Contains(player.Id, bears.Members);
        Assert.True(Level.Instance.PlayerRole.ClanManager.HasClan());

        // The clan castle is off the screen's left edge: the player drags the map, taps it, opens its clan.
        Assert.Equal(string.Empty, bench.Host.Execute("drag 300 320 700 320"));
        bench.RunUntil(() => false, 2);
        HomeJobsHost.TapBuilding(bench, (int)AutoGenerate.Type.BuildingType.AllianceCenter);
        Tap("ViewInterface/buildingFuncToolBar/grid/ItemFuncToolBtn(Clone)[2]/btn");
        Tap("ViewClanDetails/panelClanDetails/ButtonLeave");
        Tap("MessageBoxOkCancel(Clone)/btnOk");
        Assert.Equal(0, player.ClanId);
        Assert.DoesNotContain(player.Id, bears.Members);
        Assert.False(Level.Instance.PlayerRole.ClanManager.HasClan());
    }
}
