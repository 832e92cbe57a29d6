using System.Collections.Generic;
using System.Linq;
using AutoGenerate.Type;
using Message;
using UnityEngine;
using Xunit;

/// <summary>
/// The home base jobs through the host as a player does them (J2 build, upgrade, move, clear obstacles; J3 collect;
/// J4 train; J5 research): clicks on the game's buttons and touches on the map, then a second start of the game shows
/// what the server stand-in stored.
/// </summary>
[Collection("Engine")]
public sealed class HomeBaseJobTests
{
    [Fact]
    public void BuildUpgradeMoveRemoveAndClearAnObstacle()
    {
        using (var s = new HomeBaseSession())
        {
            Role role = Level.Instance.PlayerRole;
            int gold = role.ResourceManager.Gold;
            int mana = role.ResourceManager.Mana;

            // Store → Defence → Wall, put down where the game placed it; the next wall of the line it offers is not wanted.
            s.Do("click ViewInterface/btnStore", "click ViewStore/store/grid/ItemStoreMainBtn(Clone)[5]/btnSel",
                "click ViewStoreBuilding/buildingStore/grid/ItemBuildingButton(Clone)[8]/btnSelect", "click GameUIRoot/MenuBuild/btnOk");
            if (Level.Instance.menuBuild.gameObject.activeSelf)
            {
                s.Do("click GameUIRoot/MenuBuild/btnClose");
            }
            BuildingBase wall = s.Building(BuildingType.Wall);
            Assert.True(wall.IsCreated());
            Assert.Equal(1, wall.BuildingLevel);
            Assert.Equal(gold - 50, role.ResourceManager.Gold);

            // Store → Defence → Tower1 (250 gold), then Cancel while it is built: the building is removed, half refunded.
            gold = role.ResourceManager.Gold;
            s.Do("click ViewInterface/btnStore", "click ViewStore/store/grid/ItemStoreMainBtn(Clone)[5]/btnSel",
                "click ViewStoreBuilding/buildingStore/grid/ItemBuildingButton(Clone)[0]/btnSelect", "click GameUIRoot/MenuBuild/btnOk");
            BuildingBase tower = s.Building(BuildingType.Tower1);
            Assert.True(tower.IsUpgrading());
            Assert.Equal(gold - 250, role.ResourceManager.Gold);
            s.Do("touch 950 630");
            s.Tap(tower);
            s.ToolBar("FUNC_CANCEL");
            s.Do("click MessageBoxOkCancel(Clone)/btnOk");
            Assert.Null(s.Building(BuildingType.Tower1));
            Assert.Equal(gold - 125, role.ResourceManager.Gold);

            // The gold mine: tap, Upgrade, confirm (level 2 costs 300 mana and takes 60 s).
            BuildingBase mine = s.Building(BuildingType.GoldMine);
            s.Tap(mine);
            s.ToolBar("FUNC_UPGRADE");
            s.Do("click ViewBuildingUpgrade/btnUpgrade");
            Assert.True(mine.IsUpgrading());
            Assert.Equal(mana - 300, role.ResourceManager.Mana);

            // Move the wall: select it, drag it, tap the empty corner of the screen to put it down.
            s.Tap(wall);
            Vector3 before = wall.Position;
            foreach (Vector3 place in new[] { new Vector3(-20, 0, -20), new Vector3(20, 0, -30), new Vector3(-30, 0, 20) })
            {
                s.Drag(wall, place);
                if (wall.Position != before && wall.CanPutDown())
                {
                    break;
                }
            }
            s.Do("touch 950 630");
            Vector3 moved = wall.Position;
            Assert.NotEqual(before, moved);

            Assert.True(s.RunUntil(() => mine.BuildingLevel == 2 && !mine.IsUpgrading(), 80), "the upgrade did not finish");

            // An obstacle that costs gold: tap, Remove; the worker clears it.
            var goldObstacles = new[] { ObstacleType.Bush, ObstacleType.Tree, ObstacleType.Pine, ObstacleType.Wall };
            int obstacles = role.SundriesManager.SundryList.Count;
            var scene = (SceneBuilding)Level.Instance.gameScene;
            // The first one a tap selects (one partly behind a building selects the building).
            SundryBase obstacle = role.SundriesManager.SundryList.Where(o => goldObstacles.Contains((ObstacleType)o.SundryType))
                .First(o => s.Tap(o) == string.Empty && scene.GetCurSelActor() == o);
            s.ToolBar("FUNC_REMOVE");
            Assert.True(s.RunUntil(() => role.SundriesManager.SundryList.Count == obstacles - 1, 30), "the obstacle was not cleared");

            // Store → Resources → ManaSource (150 gold, 10 s); the player leaves while it is built and is away longer.
            s.Do("click ViewInterface/btnStore", "click ViewStore/store/grid/ItemStoreMainBtn(Clone)[1]/btnSel",
                "click ViewStoreBuilding/buildingStore/grid/ItemBuildingButton(Clone)[1]/btnSelect", "click GameUIRoot/MenuBuild/btnOk");
            Assert.True(s.Building(BuildingType.ManaSource).IsUpgrading());

            // A second worker shack (no build time) gives one more worker at once.
            int workers = WorkerManage.Instance.GetWorkerTotal;
            s.Do("click ViewInterface/btnAddWorker", "click ViewStoreBuilding/buildingStore/grid/ItemBuildingButton(Clone)[4]/btnSelect",
                "click GameUIRoot/MenuBuild/btnOk");
            Assert.Equal(workers + 1, WorkerManage.Instance.GetWorkerTotal);

            // Logged in again, the base is built from what the server stand-in kept.
            int exp = role.PlayerExp;
            s.LogInAgain(player => System.Threading.Thread.Sleep(11000));
            role = Level.Instance.PlayerRole;
            // The experience the bar showed (the mine's level 2) and the mana source's, finished while away, are kept.
            int earned = CharacterDefineData.Instance.Manager.GoldMinePropertyData.GetPropertyByKeyName(2).Exp;
            Assert.Equal(earned, exp);
            earned += CharacterDefineData.Instance.Manager.ManaSourcePropertyData.GetPropertyByKeyName(1).Exp;
            Assert.Equal(new[] { earned, earned }, new[] { role.PlayerExp, s.StoredPlayer.Info.RoleRecord.PlayerExp });
            Assert.Equal(2, s.Building(BuildingType.GoldMine).BuildingLevel);
            Assert.Equal(450, s.Building(BuildingType.GoldMine).HpMax);
            Assert.Equal(moved, s.Building(BuildingType.Wall).Position);
            Assert.Equal(1, s.Building(BuildingType.ManaSource).BuildingLevel);
            Assert.Equal(obstacles - 1, role.SundriesManager.SundryList.Count);
            var stored = s.StoredPlayer.Info;
            Assert.Contains(stored.BuildingRecords, b => b.BuildingType == (int)BuildingType.GoldMine && b.Level == 2);
            Assert.Contains(stored.BuildingRecords, b => b.BuildingType == (int)BuildingType.Wall && b.Level == 1);
            Assert.DoesNotContain(stored.BuildingRecords, b => b.BuildingType == (int)BuildingType.Tower1);
            Assert.Equal(obstacles - 1, stored.SundryRecord.Length);
        }
    }

    [Fact]
    public void APlayerPastTheLastLevelSeesAFullExperienceBar()
    {
        using (var s = new HomeBaseSession())
        {
            // The last row (level 20) passed: the stand-in stores level 21 as the game counts it.
            s.LogInAgain(player =>
            {
                player.Info.RoleRecord.PlayerLevel = 21;
                player.Info.RoleRecord.PlayerExp = 100;
                player.Info.RoleRecord.PlayerFame = 7;
            });
            s.Frames(3);
            // The top bar is filled in whole: the bar full, the fame after it shown.
            var hud = (ViewInterface)UIManager.Instance.GetViewByType(typeof(ViewInterface));
            Assert.Equal(1f, hud.playerExpProgress.sliderValue);
            Assert.Equal("7", hud.playerFame.text);
        }
    }

    [Fact]
    public void CollectGoldFromTheMine()
    {
        using (var s = new HomeBaseSession())
        {
            // A returning player: half the gold spent, 150 gold waiting in the mine.
            int mainUid = s.StoredPlayer.Info.BuildingRecords.First(b => b.BuildingType == (int)BuildingType.Main).Uid;
            int mineUid = s.StoredPlayer.Info.BuildingRecords.First(b => b.BuildingType == (int)BuildingType.GoldMine).Uid;
            s.LogInAgain(player =>
            {
                long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                player.Info.ResourceProducingRecords.First(r => r.Uid == mainUid).Gold = 500;
                RecordResourceProducingMacro mineRecord = player.Info.ResourceProducingRecords.First(r => r.Uid == mineUid);
                mineRecord.Gold = 150;
                mineRecord.LastCheckedTime = now;
            });
            Role role = Level.Instance.PlayerRole;
            Assert.Equal(500, role.ResourceManager.Gold);

            // Tap the mine, Collect: its gold goes to the storage.
            s.Tap(s.Building(BuildingType.GoldMine));
            s.ToolBar("FUNC_COLLECT");
            Assert.InRange(role.ResourceManager.Gold, 650, 652);

            s.LogInAgain();
            Assert.InRange(Level.Instance.PlayerRole.ResourceManager.Gold, 650, 652);
            Assert.InRange(s.StoredPlayer.Info.ResourceProducingRecords.First(r => r.Uid == mineUid).Gold, 0, 2);
        }
    }

    [Fact]
    public void TrainFootmen()
    {
        using (var s = new HomeBaseSession())
        {
            // A returning player who has built a barracks and an army camp.
            s.LogInAgain(player =>
            {
                HomeJobsHost.AddBuilding(player, (byte)BuildingType.Barracks, 1, -16, 14, 250);
                HomeJobsHost.AddBuilding(player, (byte)BuildingType.Camp, 1, 16, -18, 250);
            });
            Role role = Level.Instance.PlayerRole;
            int mana = role.ResourceManager.Mana;

            // Tap the barracks, open it, two footmen (25 mana each, 20 s each).
            var barracks = (BuildingBarracks)s.Building(BuildingType.Barracks);
            s.Tap(barracks);
            s.ToolBar("BARRACKS_OPEN");
            s.Do("click ViewTrainingTroops/troopList/grid/ItemTroopProduceButton(Clone)[0]/btnTraining",
                "click ViewTrainingTroops/troopList/grid/ItemTroopProduceButton(Clone)[0]/btnTraining");
            Assert.Equal(mana - 50, role.ResourceManager.Mana);
            Assert.Equal(new[] { 2 }, barracks.GetProducingNumArray());

            var types = new List<int>();
            var numbers = new List<int>();
            Assert.True(s.RunUntil(() =>
            {
                role.CampManager.SoldierType(types, numbers);
                return numbers.Sum() == 2;
            }, 60), "the footmen did not reach the camp");
            Assert.Equal(new[] { (int)TroopName.Footman }, types);

            s.LogInAgain();
            Level.Instance.PlayerRole.CampManager.SoldierType(types, numbers);
            Assert.Equal(new[] { 2 }, numbers);
            Assert.Equal(2, s.StoredPlayer.Info.TroopProducedRecords.SelectMany(r => r.TroopNumList).Sum(n => n.Value));
        }
    }

    [Fact]
    public void HoldingTheTrainButtonTrainsNoExtraFootmanOnRelease()
    {
        using (var s = new HomeBaseSession())
        {
            s.LogInAgain(player =>
            {
                HomeJobsHost.AddBuilding(player, (byte)BuildingType.Barracks, 1, -16, 14, 250);
                HomeJobsHost.AddBuilding(player, (byte)BuildingType.Camp, 1, 16, -18, 250);
            });
            var barracks = (BuildingBarracks)s.Building(BuildingType.Barracks);
            s.Tap(barracks);
            s.ToolBar("BARRACKS_OPEN");

            // The finger stays on the footman until the hold has trained two, then lifts: the lift trains none.
            GameObject button = UIManager.Instance.GetViewByType(typeof(ViewTrainingTroops))
                .GetComponentsInChildren<ItemTroopProduceButton>()[0].btnTraining.gameObject;
            var at = new Vector2(480, 320);
            Assert.True(UICamera.Press(0, at, button));
            Assert.True(s.RunUntil(() => barracks.GetProducingNumArray().Sum() == 2, 10), "holding did not train");
            UICamera.Release(0, at);
            s.Frames(10);
            Assert.Equal(new[] { 2 }, barracks.GetProducingNumArray());
        }
    }

    [Fact]
    public void ResearchFootmenToLevelTwo()
    {
        using (var s = new HomeBaseSession())
        {
            // A returning player who has built a barracks (it unlocks the footman), with 300 mana and 100 crystals; the
            // research center comes with the base.
            int mainUid = s.StoredPlayer.Info.BuildingRecords.First(b => b.BuildingType == (int)BuildingType.Main).Uid;
            s.LogInAgain(player =>
            {
                HomeJobsHost.AddBuilding(player, (byte)BuildingType.Barracks, 1, 16, -18, 250);
                player.Info.ResourceProducingRecords.First(r => r.Uid == mainUid).Energy = 300;
                player.Info.RoleRecord.Crystal = 100;
            });
            Role role = Level.Instance.PlayerRole;
            Assert.Equal(1, role.ResearchCenterManager.GetTroopData((int)TroopName.Footman).Level);

            // Tap the research center, open it, the footman, Upgrade (level 2: 1000 mana, 60 s): the 700 mana missing
            // are offered for crystals; the box closed, Upgrade again asks the same, and buying spends all the mana.
            var lab = (BuildingResearchCenter)s.Building(BuildingType.ResearchCenter);
            s.Tap(lab);
            s.ToolBar("RESEARCHCENTER_OPEN");
            s.Do("click ViewResearchTroops/troopReserachList/grid/ItemTroopResearchButton(Clone)[0]/btnResearch",
                "click ViewTroopUpgradeInfo/btnUpgrade", "click MessageBoxCost(Clone)/btnClose", "click ViewTroopUpgradeInfo/btnUpgrade");
            Assert.Contains("MessageBoxCost(Clone)/submitMsg label \"" + ResourceManager.NeedCostCrystal2Energy(700) + "\"", GameHost.Show());
            s.Do("click MessageBoxCost(Clone)/btnSubmit");
            Assert.Equal((int)TroopName.Footman, lab.UpgradingTroopType);
            Assert.Equal(0, role.ResourceManager.Mana);

            Assert.True(s.RunUntil(() => role.ResearchCenterManager.GetTroopData((int)TroopName.Footman).Level == 2, 80),
                "the research did not finish");

            s.LogInAgain();
            Assert.Equal(2, Level.Instance.PlayerRole.ResearchCenterManager.GetTroopData((int)TroopName.Footman).Level);
            Assert.Contains(s.StoredPlayer.Info.TroopTechnologyRecord.TroopInfoList,
                t => t.TroopType == (int)TroopName.Footman && t.TroopLevel == 2);
        }
    }
}
