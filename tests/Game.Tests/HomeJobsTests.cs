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
    public void QuestProgressesAndACompletedOneIsClaimedForItsTableReward()
    {
        bench.StartToHome();
        PlayerData player = HomeJobsHost.ComeBack(bench, p =>
        {
            // Quest 1's gold fills the main building and a gold storage with no record yet, quest 3's barracks built and
            // a camp for its footmen, 4 obstacles cleared before.
            p.Info.ResourceProducingRecords[0].Gold = 850;
            HomeJobsHost.AddBuilding(p, (byte)AutoGenerate.Type.BuildingType.GoldStorage, 1, 16, 14, 400);
            HomeJobsHost.AddBuilding(p, (byte)AutoGenerate.Type.BuildingType.Barracks, 1, -16, 14, 250);
            HomeJobsHost.AddBuilding(p, (byte)AutoGenerate.Type.BuildingType.Camp, 1, 16, -18, 250);
            p.Info.AchievementData.CleanObstacles = 4;
            p.Info.AchievementRecords = new[] { new AchievementMacro { Uid = (int)AutoGenerate.Type.AchievementType.CLEAN_1, CompleteNum = 4 } };
        });
        HomeJobsHost.CloseNotices(bench);
        Role role = Level.Instance.PlayerRole;

        // Quest 1 (build a mana source): its Goto opens the store there; the player builds one, the row counts it.
        Tap("ViewInterface/btnQuest");
        Assert.Contains("ItemQuestItem(Clone)[0]/Progress label \"0/1\"", GameHost.Show());
        Tap("ViewQuest/Table/00/GridAnchor/grid/ItemQuestItem(Clone)[0]/BtnGoto");
        Tap("ViewStoreBuilding/buildingStore/grid/ItemBuildingButton(Clone)[1]/btnSelect");
        Assert.Contains("GameUIRoot/MenuBuild/btnOk/label", GameHost.Show());
        Tap("GameUIRoot/MenuBuild/btnOk");
        Assert.Contains(role.BuildingList, b => b.BuildingType == (int)AutoGenerate.Type.BuildingType.ManaSource && b.IsCreated());
        Assert.True(bench.RunUntil(() => QuestManager.Instance.GetCommonQuest(1).missionComplete, 20), "the quest did not count the building");
        Tap("ViewInterface/btnQuest");
        Assert.Contains("ItemQuestItem(Clone)[0]/Progress label \"1/1\"", GameHost.Show());
        float mana = role.ResourceManager.Mana;

        // Quest 2 (upgrade a gold mine) is done by the starter base; its row has the claim button.
        Tap("ViewQuest/Table/00/GridAnchor/grid/ItemQuestItem(Clone)[1]/BtnClam");
        Assert.True(bench.RunUntil(() => player.Quests.All(q => q.QuestId != 2), 10), "the server did not take the claim");
        bench.RunUntil(() => false, 1);

        var define = CharacterDefineData.Instance.Manager.CommonQuestDefineData.GetPropertyByKeyName(2);
        Assert.Equal(define.BonusCrystal, player.Info.RoleRecord.Crystal);
        Assert.Equal(define.BonusCrystal, role.Crystal);
        Assert.Equal(mana + define.BonusEnergy, role.ResourceManager.Mana);
        Assert.Contains(player.Quests, q => q.QuestId == 3);
        Assert.Contains(player.Quests, q => q.QuestId == 1 && q.CanClaim);
        Assert.Contains("ViewRewards/Title label \"QUEST_REWARDS\"", GameHost.Show());

        // Quest 1 claimed next pays once and brings back no claimed quest 2; quest 3 (barracks) houses 5 footmen in the camp.
        // Quest 1's 500 gold: what the main building (1000) cannot hold goes into the new storage.
        int gold = role.ResourceManager.Gold, storage = player.Info.BuildingRecords.Single(b => b.BuildingType == (byte)AutoGenerate.Type.BuildingType.GoldStorage).Uid;
        ClaimQuestIn("00");
        Assert.Equal(gold + 500, role.ResourceManager.Gold);
        Assert.Equal(gold + 500 - 1000, player.Info.ResourceProducingRecords.Single(r => r.Uid == storage).Gold);
        ClaimQuestIn("01");
        Assert.DoesNotContain(player.Quests, q => q.QuestId <= 3);
        Assert.Equal(20, player.Info.RoleRecord.Crystal);
        var camp = (BuildingCamp)role.BuildingList.First(b => b is BuildingCamp);
        Assert.True(bench.RunUntil(() => camp.GetSoldierNum((int)AutoGenerate.Type.TroopName.Footman) == 5, 5), "the camp got no footmen");
        Assert.Equal(5, player.Info.TroopProducedRecords.Single().TroopNumList.Single().Value);

        // Achievements: "base level 2" is not reached by the level-1 main building, so it offers no claim, but shows its count;
        // "clear 5 obstacles" shows the count its record kept from the last login.
        Tap("ViewRewards/btnClose");
        Tap("ViewQuest/TabAchievement");
        string screen = GameHost.Show();
        Assert.Contains("ItemAchievementInfo(Clone)[0]/title label \"ACHIEVEMENT_BASE_LEVEL_1\"", screen);
        Assert.Contains("ItemAchievementInfo(Clone)[0]/progress/description label \"1/2\"", screen);
        Assert.DoesNotContain("ItemAchievementInfo(Clone)[0]/btnClaim", screen);
        Assert.Contains("ItemAchievementInfo(Clone)[1]/progress/description label \"4/5\"", screen);
        Assert.DoesNotContain(player.Info.AchievementRecords, a => a.Unlocked);

        // The fifth obstacle cleared unlocks "clear 5 obstacles" (row 1), which is claimed once for its crystals and
        // 10 Exp, kept by the server for the next login.
        Tap("ViewQuest/btnClose");
        var scene = (SceneBuilding)Level.Instance.gameScene;
        SundryBase obstacle = role.SundriesManager.SundryList.Where(o => o.SundryType <= (int)AutoGenerate.Type.ObstacleType.Pine)
            .First(o => { HomeJobsHost.TapActor(bench, o); return scene.GetCurSelActor() == o; });
        Tap("ViewInterface/buildingFuncToolBar/grid/ItemFuncToolBtn(Clone)[0]/btn");
        Assert.True(bench.RunUntil(() => player.Info.AchievementRecords.Any(a => a.Unlocked), 30), "clearing obstacles unlocked nothing");
        Tap("ViewInterface/btnQuest");
        Tap("ViewQuest/TabAchievement");
        Tap("ViewQuest/panelAchievementList/grid/ItemAchievementInfo(Clone)[1]/btnClaim");
        Assert.True(bench.RunUntil(() => player.Info.AchievementRecords.Any(a => a.Claimed), 5), "the claim did not reach the server");
        Assert.Equal(25, player.Info.RoleRecord.Crystal);
        Assert.DoesNotContain("ItemAchievementInfo(Clone)[1]/btnClaim", GameHost.Show());
        int exp = role.PlayerExp;
        bench.LogInAgain(() => { });
        Assert.Equal(new[] { exp, exp }, new[] { Level.Instance.PlayerRole.PlayerExp, player.Info.RoleRecord.PlayerExp });
    }

    /// <summary>Claims the quest of that group of the quest view whose row offers a claim.</summary>
    void ClaimQuestIn(string group)
    {
        Tap("ViewRewards/btnClose");
        string row = GameHost.Show().Split('\n').First(l => l.Contains("ViewQuest/Table/" + group + "/") && l.Contains("BtnClamLabel label \"QUEST_CLAM\""));
        Tap(row.Trim().Split(' ')[0].Replace("BtnClamLabel", "BtnClam"));
    }

    [Fact]
    public void HeroIsHiredAtTheShrineLevelledUpAndKept()
    {
        bench.StartToHome();
        PlayerData player = HomeJobsHost.ComeBack(bench, p =>
        {
            HomeJobsHost.AddBuilding(p, 10, 1, -20, 20, 400);
            p.Info.RoleRecord.Crystal = 100;
        });
        HomeJobsHost.CloseNotices(bench);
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

        // Level up: the hero view, more experience from the store (bought with crystals), confirmed.
        Tap("ViewHeroHire/btnClose");
        Tap("ViewInterface/btnHeros");
        Assert.Contains("HERO_SKILLS_EnergyWave", GameHost.Show());
        Tap("ViewHeroManage/btnAddExp");
        Tap("ViewStoreBuilding/expStore/grid/ItemAddExpButton(Clone)/btnSelect");
        Tap("MessageBoxCost(Clone)/btnSubmit");
        int price = GameFuncTools.GetCrystalByExp(CharacterDefineData.Instance.Manager.HeroSwordmanPropertyData.GetPropertyByKeyName(1).Exp);
        Assert.Equal(2, role.CurActiveHero.HeroLevel);
        Assert.Equal(100 - price, role.Crystal);
        Assert.Equal(100 - price, player.Info.RoleRecord.Crystal);
        Assert.Contains("MessageBoxHeroLevelUpNew(Clone)/newLevel label \"2\"", GameHost.Show());

        // The next save (here: the player switches away from the game) stores the hero; logging in again
        // brings the base back with it.
        Engine.Pause(true);
        bench.RunUntil(() => player.Info.RoleRecord.HeroInfoList.Length > 0, 5);
        Engine.Pause(false);
        bench.LogInAgain(() => { });
        RoleRecordMacro stored = player.Info.RoleRecord;
        Assert.Contains(stored.HeroInfoList, h => h.HeroName == (int)AutoGenerate.Type.HeroName.Swordman && h.Level == 2);
        Assert.Equal((int)AutoGenerate.Type.HeroName.Swordman, stored.CurrentActiveHeroName);
        Assert.Equal((int)AutoGenerate.Type.HeroName.Swordman, (int)Level.Instance.PlayerRole.CurActiveHero.HeroName);
    }

    [Fact]
    public void WonEquipmentGoesToTheBagIsEquippedAndTheBagIsExpanded()
    {
        bench.StartToHome();
        // A returning player with a hero and crystals.
        PlayerData player = HomeJobsHost.ComeBack(bench, p =>
        {
            HomeJobsHost.AddBuilding(p, 10, 1, -20, 20, 400);
            p.Info.RoleRecord.HeroInfoList = new[] { new RecordHeroInfoMacro(1, 400, 0, 40, 40, 1, 0, 24, 1, 0, 0, 0, 400, 1, -1, 1, 1) };
            p.Info.RoleRecord.CurrentActiveHeroName = 1;
            p.Info.RoleRecord.Crystal = 50;
        });
        HomeJobsHost.CloseNotices(bench);

        // `gm item`: a name the equipment table lacks makes nothing; one it has pops up at once and is kept.
        bench.Gm("item 5");
        bench.Gm("item 3");
        Assert.True(bench.RunUntil(() => GameHost.Show().Contains("ViewGamble/btnPutToBag"), 10), "the won equipment was not shown");
        Assert.Contains("ViewGamble/gambleBtn/equipName label \"ITEM_silver_chainmail\"", GameHost.Show());
        Tap("ViewGamble/btnPutToBag");
        int id = player.Info.RoleRecord.EquipmentInfoList.Single(e => e.EquipName == (int)AutoGenerate.Type.EquipName.silver_chainmail).EquipId;

        // A second piece, left waiting while the player logs in again, pops up once home is built, and is sold.
        Func<bool> robeShown = () => GameHost.Show().Contains("equipName label \"ITEM_shabby_robe\"");
        bench.Gm("item 1");
        Assert.True(bench.RunUntil(robeShown, 10), "the second piece was not shown");
        bench.LogInAgain(() => { });
        Assert.True(bench.RunUntil(robeShown, 10), "the waiting piece was not shown");
        Tap("ViewGamble/btnSell");
        Assert.Empty(player.PendingEquipment);

        Tap("ViewInterface/btnInventory");
        string screen = GameHost.Show();
        Assert.Contains("ITEM_silver_chainmail", screen);
        Assert.Contains("ViewInventoryMain/labelQuantity label \"1/2\"", screen);

        // The active hero wears it; the next save (the player switches away) stores that.
        HeroBase hero = Level.Instance.PlayerRole.CurActiveHero;
        float hp = hero.CurrentMaxHP;
        Tap("ViewInventoryMain/inventoryMain/grid/ItemInventoryBtn(Clone)/equipButton");
        Assert.Equal(id, hero.EquipmentPackage.EquipmentIndex);
        Assert.Equal(hp + 80, hero.CurrentMaxHP);
        Assert.Contains("equipTips label \"EQUIPED\"", GameHost.Show());
        Engine.Pause(true);
        Assert.True(bench.RunUntil(() => player.Info.RoleRecord.HeroInfoList[0].EquipmentIndex == id, 5), "the equipped hero was not stored");
        Engine.Pause(false);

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
        Assert.Contains("PanelClanChat/TabelMessage/table/0000/clanMsg label \"Hello clan\"", GameHost.Show());
    }

    [Fact]
    public void ClanIsJoinedFromTheListAskedForTroopsAndLeft()
    {
        bench.StartToHome();
        ClanData bears = null;
        PlayerData chief = null;
        PlayerData player = HomeJobsHost.ComeBack(bench, p =>
        {
            chief = bench.AddPlayerLike(p, "bear-chief");
            bears = bench.Server.Store.AddClan(new ClanInfoMacro { ClanName = "Bears", JoinCondation = (int)ClanManager.JoinInCondation.free });
            bears.Members.Add(chief.Id);
            bears.Managers.Add(chief.Id);
            chief.ClanId = bears.Info.ClanId;
            // the chief has asked for troops (room for 10); the player has 5 footmen
            bears.Events.Add(new ClanMessageEventMacro(chief.Id, chief.Info.NickName, 1, 0, (byte)ClanMailMessageType.RequistHelp, 0, 10, 1, 0, null, new AllianceTroopMacro[0]));
            bench.GiveArmy(p, 5);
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

        // The player's join is the newest event row; it gives the chief two footmen from the chief's request row
        // (sent when the popup closes).
        Tap("ViewInterface/btnMessages");
        Tap("ViewMsgCenter/btnClanEvent");
        Assert.Contains("table/0000/clanMsg label \"ALLIANCE_MSG_PLAYER_JOINED\"", GameHost.Show());
        Tap("ViewMsgCenter/PanelClanEvent/PanelClanMsgTable/TabelMessage/table/0001/btnDonate");
        Tap("ViewMsgCenter/PanelClanEvent/PanelClanMsgTable/donateTroopList/grid/ItemClanDonateTroopBtn(Clone)/btnDonate");
        Tap("ViewMsgCenter/PanelClanEvent/PanelClanMsgTable/donateTroopList/grid/ItemClanDonateTroopBtn(Clone)/btnDonate");
        Tap("ViewMsgCenter/btnClanChat");
        Assert.Equal(2, Assert.Single(chief.Info.AllianceTroop).Num);
        Level.Instance.PlayerRole.CampManager.GetTroops(out var troopTypes, out var troopNums);
        Assert.Equal(3, troopNums[troopTypes.IndexOf((int)AutoGenerate.Type.TroopName.Footman)]);
        Assert.Equal(3, player.Info.TroopProducedRecords[0].TroopNumList[0].Value);
        Tap("ViewMsgCenter/btnClose");

        // The clan castle is off the screen's left edge: the player drags the map, taps it, opens its clan.
        Assert.Equal(string.Empty, bench.Host.Execute("drag 300 320 700 320"));
        bench.RunUntil(() => false, 2);
        HomeJobsHost.TapBuilding(bench, (int)AutoGenerate.Type.BuildingType.AllianceCenter);
        // It asks the clan for troops (the castle's request), then opens its clan to leave it.
        Tap("ViewInterface/buildingFuncToolBar/grid/ItemFuncToolBtn(Clone)[3]/btn");
        Assert.Contains(bears.Events, e => e.SourcePlayerId == player.Id && e.OpertionType == (int)ClanMailMessageType.RequistHelp);
        Assert.Contains("ALLIANCECENTER_DONATE_NEXT", GameHost.Show());
        Tap("ViewInterface/buildingFuncToolBar/grid/ItemFuncToolBtn(Clone)[2]/btn");
        // Its member rows: the ranks of the player rank list (same fame, so the first player first), and its
        // contribution, the footmen's housing space.
        string members = GameHost.Show();
        Assert.Contains("ItemClanMemberInfo(Clone)[0]/playerRank label \"2\"", members);
        Assert.Contains("ItemClanMemberInfo(Clone)[1]/playerRank label \"1\"", members);
        Assert.Contains("ItemClanMemberInfo(Clone)[1]/LabelContribution label \"ALLIANCE_CONTRIBUTION:2\"", members);
        Tap("ViewClanDetails/panelClanDetails/ButtonLeave");
        Tap("MessageBoxOkCancel(Clone)/btnOk");
        Assert.Equal(0, player.ClanId);
        Assert.DoesNotContain(player.Id, bears.Members);
        Assert.False(Level.Instance.PlayerRole.ClanManager.HasClan());
        // Its help request is gone; its join and its leave stay as rows of the clan's event tab.
        Assert.Equal(new[] { (byte)ClanMailMessageType.JoinIn, (byte)ClanMailMessageType.Leave }, bears.Events.Where(e => e.SourcePlayerId == player.Id).Select(e => e.OpertionType));
    }
}
