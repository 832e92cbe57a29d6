// Stand-in for the game's server (not the real server): the table values it needs (level-1 buildings of
// the starter base, shields), read from the same tableDataBytes it serves, through the game's own
// decoding (XXTEA under the code's placeholder key, zip, DataManager.LoadFromStream).
using System;
using System.IO;
using System.Linq;
using Message;
using AutoGenerate.Data;
using AutoGenerate.DataParserHelper;
using AutoGenerate.Type;

public sealed class GameTables
{
    readonly DataManager manager;
    readonly Random random = new Random();

    public GameTables(byte[] tableDataBytes)
    {
        if (tableDataBytes == null)
            return;
        manager = new DataManager();
        byte[] bytes = FillZipTool.UnZipBytes(BufferBite.DebiteBuffer(tableDataBytes, "DATA_KEY_PLACEHOLDER"), string.Empty);
        using (var stream = new MemoryStream(bytes))
            manager.LoadFromStream(stream);
    }

    /// <summary>
    /// Hit points of a starter building type at level 1 (0 when the tables are missing; the client sets
    /// full hit points from its own tables when it builds the base).
    /// </summary>
    public int HitPoints(int buildingType)
    {
        if (manager == null)
            return 0;
        switch (buildingType)
        {
            case 1: return manager.MainBuildingPropertyData.GetPropertyByKeyName(1).Hitpoints;
            case 3: return manager.AllianceCenterPropertyData.GetPropertyByKeyName(1).Hitpoints;
            case 4: return manager.GoldMinePropertyData.GetPropertyByKeyName(1).Hitpoints;
            case 7: return manager.ManaStoragePropertyData.GetPropertyByKeyName(1).Hitpoints;
            case 21: return manager.WorkerShackPropertyData.GetPropertyByKeyName(1).Hitpoints;
            default: return 0;
        }
    }

    /// <summary>
    /// The main building's level-1 gold and mana capacity: the resources a new player starts with, as
    /// SceneBuilding.CreateDefaultBuilding fills them.
    /// </summary>
    public void StartingResources(out int gold, out int mana)
    {
        gold = mana = 0;
        if (manager == null)
            return;
        MainBuildingProperty main = manager.MainBuildingPropertyData.GetPropertyByKeyName(1);
        gold = main.GoldCapacity;
        mana = main.ManaCapacity;
    }

    /// <summary>
    /// The troops an alliance centre of that level holds (0 when unknown or not built).
    /// </summary>
    public int AllianceTroopCapacity(int level)
    {
        AllianceCenterProperty center = manager == null || level <= 0 ? null : manager.AllianceCenterPropertyData.GetPropertyByKeyName(level);
        return center == null ? 0 : center.TroopCapacity;
    }

    /// <summary>
    /// The housing space one troop of that type takes (1 when the tables are missing).
    /// </summary>
    public int HousingSpace(int troopType)
    {
        return manager == null ? 1 : manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName)troopType).HousingSpace;
    }

    /// <summary>
    /// A shield offer: its crystal cost, length and cool-down (hours), or false when unknown.
    /// </summary>
    public bool Shield(int id, out int cost, out float hours, out float coolDownHours)
    {
        cost = 0;
        hours = coolDownHours = 0;
        ShieldShopConfig config = manager == null ? null : manager.ShieldShopConfigData.GetPropertyByKeyName(id);
        if (config == null)
            return false;
        cost = config.Cost;
        hours = config.Length;
        coolDownHours = config.CoolDown;
        return true;
    }

    /// <summary>
    /// The common quests a new player starts with: those the quest table marks active.
    /// </summary>
    public QuestMacro[] StartingQuests()
    {
        if (manager == null)
            return new QuestMacro[0];
        return manager.CommonQuestDefineData.CommonQuestDefineList.Where(q => q.Activation).Select(q => NewQuest(q.Id)).ToArray();
    }

    /// <summary>
    /// The quests that follow a claimed one.
    /// </summary>
    public QuestMacro[] NextQuests(int questId)
    {
        CommonQuestDefine define = manager == null ? null : manager.CommonQuestDefineData.GetPropertyByKeyName(questId);
        if (define == null || define.NextQuests == null)
            return new QuestMacro[0];
        return define.NextQuests.Select(NewQuest).ToArray();
    }

    /// <summary>
    /// The gold and mana a claimed quest gives.
    /// </summary>
    public void QuestResources(int questId, out int gold, out int mana)
    {
        CommonQuestDefine define = manager == null ? null : manager.CommonQuestDefineData.GetPropertyByKeyName(questId);
        gold = define == null ? 0 : define.BonusGold;
        mana = define == null ? 0 : define.BonusEnergy;
    }

    /// <summary>
    /// The troops a claimed quest gives: each troop type (0 is none) with its number.
    /// </summary>
    public (int type, int count)[] QuestTroops(int questId)
    {
        CommonQuestDefine define = manager == null ? null : manager.CommonQuestDefineData.GetPropertyByKeyName(questId);
        if (define == null || define.BonusSoldierTypes == null || define.BonusSoldierNums == null)
            return new (int, int)[0];
        return define.BonusSoldierTypes.Zip(define.BonusSoldierNums, (type, count) => (type, count)).Where(t => t.type > 0 && t.count > 0).ToArray();
    }

    /// <summary>
    /// The housing room of a camp of that level (0 when unknown).
    /// </summary>
    public int CampCapacity(int level)
    {
        CampProperty camp = manager == null || level <= 0 ? null : manager.CampPropertyData.GetPropertyByKeyName(level);
        return camp == null ? 0 : camp.TroopCapacity;
    }

    /// <summary>
    /// How much gold and mana a building of that type and level stores (the main building and the storages; 0 for
    /// the others).
    /// </summary>
    public void StorageCapacity(int buildingType, int level, out int gold, out int mana)
    {
        gold = mana = 0;
        if (manager == null)
            return;
        switch (buildingType)
        {
            case 1:
                MainBuildingProperty main = manager.MainBuildingPropertyData.GetPropertyByKeyName(level);
                gold = main == null ? 0 : main.GoldCapacity;
                mana = main == null ? 0 : main.ManaCapacity;
                break;
            case 6:
                GoldStorageProperty goldStorage = manager.GoldStoragePropertyData.GetPropertyByKeyName(level);
                gold = goldStorage == null ? 0 : goldStorage.GoldCapacity;
                break;
            case 7:
                ManaStorageProperty manaStorage = manager.ManaStoragePropertyData.GetPropertyByKeyName(level);
                mana = manaStorage == null ? 0 : manaStorage.ManaCapacity;
                break;
        }
    }

    /// <summary>
    /// The player experience a building's work gives on reaching that level, from its table as the building's EXP
    /// reads it (the traps give none).
    /// </summary>
    public int BuildingExp(int buildingType, int level)
    {
        if (manager == null)
            return 0;
        return (BuildingType)buildingType switch
        {
            BuildingType.Main => manager.MainBuildingPropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.ResearchCenter => manager.ResearchCenterPropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.AllianceCenter => manager.AllianceCenterPropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.GoldMine => manager.GoldMinePropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.ManaSource => manager.ManaSourcePropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.GoldStorage => manager.GoldStoragePropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.ManaStorage => manager.ManaStoragePropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Barracks => manager.BarracksPropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Camp => manager.CampPropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Shrine => manager.ShrinePropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Wall => manager.WallPropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Tower1 => manager.Tower1PropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Tower2 => manager.Tower2PropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Tower3 => manager.Tower3PropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Tower4 => manager.Tower4PropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Tower5 => manager.Tower5PropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Tower6 => manager.Tower6PropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.Tower7 => manager.Tower7PropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.WorkerShack => manager.WorkerShackPropertyData.GetPropertyByKeyName(level)?.Exp,
            BuildingType.LuckyHouse => manager.LuckyHousePropertyData.GetPropertyByKeyName(level)?.Exp,
            _ => null,
        } ?? 0;
    }

    /// <summary>
    /// The experience that takes a player from that level to the next, or null past the last row.
    /// </summary>
    public int? PlayerLevelExp(int level)
    {
        return manager?.PlayerLevelInfoData.GetPropertyByKeyName(level)?.Exp;
    }

    /// <summary>
    /// The gold a battle search costs at that main building level (BattleLogManager.GetMatchCost: initial at level 1,
    /// else delta*(L-1)^1.75 - delta*(L-2)^0.5 + initial, rounded to the nearest 10).
    /// </summary>
    public int SearchCost(int mainLevel)
    {
        RoleProperty role = manager == null ? null : manager.RolePropertyData.GetPropertyByKeyName(1);
        if (role == null)
            return 0;
        float cost = mainLevel == 1 ? role.PVPSearchCostInitial
            : role.PVPSearchCostDelta * (float)Math.Pow(mainLevel - 1, 1.75f) - role.PVPSearchCostDelta * (float)Math.Pow(mainLevel - 2, 0.5f) + role.PVPSearchCostInitial;
        float left = cost % 10;
        return (int)Math.Round(cost - left + (left >= 5 ? 10 : 0));
    }

    /// <summary>
    /// The crystals that expanding the bag to that many slots costs (0 when the table has no price).
    /// </summary>
    public int BagExpansionCost(int slots)
    {
        TokenExpandInventoryCapacity price = manager == null ? null : manager.TokenExpandInventoryCapacityData.GetPropertyByKeyName(slots);
        return price == null ? 0 : price.ExpandTokenCost;
    }

    /// <summary>
    /// The hero and troop bonuses of a piece of equipment, from its row in the equipment table, as the
    /// client writes them (EquipmentInfo.GetPropertyByMarcoArray); null when the table has no row for it.
    /// </summary>
    public EquipmentPropertyMacro[] EquipmentProperties(int equipName)
    {
        EquipProperty row = manager == null ? null : manager.EquipPropertyData.GetPropertyByKeyName((EquipName)equipName);
        if (row == null)
            return null;
        var info = new EquipmentInfo
        {
            HeroLife = row.HeroLife, HeroLifePercent = row.HeroLifeP, HeroDps = row.HeroDps, HeroDpsPercent = row.HeroDpsP,
            TroopLife = row.TroopLife, TroopLifePercent = row.TroopLifeP, TroopDps = row.TroopDps, TroopDpsPercent = row.TroopDpsP,
            // The luck is rolled once, as fillByName rolls it, and kept with the piece (the client rolls it again otherwise).
            AddLuck = row.AddLuck.Length == 1 ? row.AddLuck[0] : (float)Math.Round(row.AddLuck[0] - 0.49 + random.NextDouble() * (row.AddLuck[1] - row.AddLuck[0] + 0.98))
        };
        return info.GetPropertyByMarcoArray();
    }

    /// <summary>
    /// The crystals that much hero experience costs (the experience exchange rule, as the client prices it).
    /// </summary>
    public int ExperienceCost(int exp)
    {
        TokenExchangeRulesProperty rule = manager == null ? null : manager.TokenExchangeRulesPropertyData.GetPropertyByKeyName(TokenExchangeType.TokenExchangeEXP);
        return rule == null ? 0 : GameFuncTools.FuncToken(exp, rule.CoefInitial, rule.CoefDelta, rule.CoefThreshold);
    }

    /// <summary>
    /// The crystals a claimed quest gives.
    /// </summary>
    public int QuestCrystals(int questId)
    {
        CommonQuestDefine define = manager == null ? null : manager.CommonQuestDefineData.GetPropertyByKeyName(questId);
        return define == null ? 0 : define.BonusCrystal;
    }

    /// <summary>
    /// What a claimed achievement gives of that reward type (either of its two rewards).
    /// </summary>
    public int AchievementReward(int achievement, RewardType type)
    {
        AchievementDefine define = manager == null ? null : manager.AchievementDefineData.GetPropertyByKeyName((AchievementType)achievement);
        if (define == null)
            return 0;
        return (define.RewardType1 == type ? define.RewardNum1 : 0) + (define.RewardType2 == type ? define.RewardNum2 : 0);
    }

    /// <summary>
    /// The buffs a VIP level gives (the VIP level table): more hero PvP experience and loot (rates, a number
    /// of times a day) and more luck (a fixed bonus). None below level 1.
    /// </summary>
    public BuffMacro[] VipBuffs(int level)
    {
        VipAffectContent vip = manager == null || level <= 0 ? null : manager.VipAffectContentData.GetPropertyByKeyName(level);
        if (vip == null)
            return new BuffMacro[0];
        const int reason = (int)AffectReason.vip;
        return new[]
        {
            new BuffMacro((int)BufType.HeroPvpExpEnhance, new[] { new BuffEffectorMacro(reason, vip.HeroPvpExpEnhance, 0, true, vip.HeroPvpExpEnhanceNumPerDay) }),
            new BuffMacro((int)BufType.LootAmountEnhance, new[] { new BuffEffectorMacro(reason, vip.LootAmountEnhance, 0, true, vip.LootAmountEnhanceNumPerDay) }),
            new BuffMacro((int)BufType.LuckyEnhance, new[] { new BuffEffectorMacro(reason, 0, vip.LuckyEnhance, false, 0) }),
        };
    }

    static QuestMacro NewQuest(int id)
    {
        return new QuestMacro { QuestId = id, CanClaim = false, Data = new byte[0] };
    }
}
