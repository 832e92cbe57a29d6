/*
 * Creates building objects from numeric type ids and answers placement-limit questions from the
 * static definition tables. CreateBuilding reads footprint sizes from the building definitions,
 * maps the id to its subclass and calls Init before returning it. LimitNum reads how many
 * buildings of a type the main building's level permits. GetUnlockLevel scans main-building levels
 * for the first that permits any, and the size helpers each read one field of the definitions.
 */
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.Type;

/// <summary>
/// 建筑工厂类，用于创建建筑物
/// </summary>
class BuildingFactory
{
    public BuildingFactory()
    {
    }

    public static BuildingBase CreateBuilding(Role role, TileMap tileMap,int type,Vector3 pos)
    {
        // Id 0 is rejected with a warning and a null result, so callers must handle null; other
        // ids with no case throw in the switch below.
        if (type == 0)
        {
            Debug.LogWarning("CreateBuilding type error!!!");
            return null;
        }

        BuildingBase building = null;
        // BuildSize and BlockSize come from the type's definition row and are passed to every
        // subclass constructor.
        var data = BuildingFactory.GetBuildingDefines(type);
        int buildSize = data.BuildSize;
        int blockSize = data.BlockSize;

        // Fence, Gold and BessingWall, which LimitNum handles, have no case here and reach the
        // default throw.
        switch ((BuildingType)type)
        {
            case BuildingType.Main:
				building = new BuildingMain(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.ResearchCenter:
				building = new BuildingResearchCenter(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.AllianceCenter:
				building = new BuildingAllianceCenter(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.GoldMine:
				building = new BuildingGoldMine(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.ManaSource:
				building = new BuildingManaSource(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.GoldStorage:
				building = new BuildingGoldStorage(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.ManaStorage:
				building = new BuildingManaStorage(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Barracks:
				building = new BuildingBarracks(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Camp:
				building = new BuildingCamp(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Shrine:
				building = new BuildingShrine(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Wall:
				building = new BuildingWall(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Tower1:
				building = new BuildingTower1(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Tower2:
				building = new BuildingTower2(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Tower3:
				building = new BuildingTower3(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Tower4:
				building = new BuildingTower4(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Tower5:
				building = new BuildingTower5(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Tower6:
				building = new BuildingTower6(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Tower7:
				building = new BuildingTower7(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.Trap:
				building = new BuildingTrap(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.HeavyTrap:
				building = new BuildingHeavyTrap(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.WorkerShack:
				building = new BuildingWorkerShack(role, tileMap, pos, type, buildSize, blockSize);
                break;
            case BuildingType.LuckyHouse:
				building = new BuildingLuckyHouse(role, tileMap, pos, type, buildSize, blockSize);  
                break;    
            default:
                throw new System.ArgumentOutOfRangeException("type");
        }
        // Init runs after construction, so each returned building has already run its Init
        // override.
        building.Init();
        return building;
    }

    public static int GetBuildingSize(int buildingType)
    {
		// Returns 0 when the id has no definition, while GetBuildingDefines returns the lookup
		// result as is.
		BuildingDefines define = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((AutoGenerate.Type.BuildingType)buildingType);
        if (define != null)
        {
            return define.BuildSize;
        }
        return 0;
    }

    public static int GetBlockSize(int buildingType)
    {
        // Same lookup as GetBuildingSize, returning the block size or 0.
        BuildingDefines define = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((AutoGenerate.Type.BuildingType)buildingType);
        if (define != null)
        {
            return define.BlockSize;
        }
        return 0;
    }

    public static BuildingDefines GetBuildingDefines(int buildingType)
    {
        BuildingDefines define = CharacterDefineData.Instance.Manager.BuildingDefinesData.GetPropertyByKeyName((AutoGenerate.Type.BuildingType)buildingType);
        return define;
    }

    public static int GetUnlockLevel(int buildingType)
    {
        // Reads the player's main building directly, so it must exist. The scan returns the first
        // level from 1 up whose limit for the type is above 0; limits 0, 0, 2 at levels 1 to 3
        // give 3. If no level allows the type, the maximum level is returned.
        int maxLevel = Level.Instance.PlayerRole.BuildingMain.LevelMax;
        for (int i = 1; i <= maxLevel; i++)
        {
            int isLimit = LimitNum(buildingType, i);
            if (isLimit > 0)
            {
                return i;
            }
        }
        return maxLevel;
    }

    /// <summary>
    /// 当前等级是否允许造下一座建筑
    /// </summary>
    /// <param name="buildingType"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int LimitNum(int buildingType, int level = 0)
    {
        // The result is how many buildings of this type are allowed, not a yes or no. Main always
        // gets 1, even before a main building exists; every other type gets 0 while the player has
        // none.
        BuildingType type = (BuildingType)buildingType;
        //如果是主建筑 则自动跳过判断
        if (type == BuildingType.Main)
        {
            return 1;
        }
        if (Level.Instance.PlayerRole.BuildingMain == null)
        {
            return 0;
        }
        // Level 0 means the main building's current level; a non-zero level lets GetUnlockLevel
        // ask about other levels.
        if (level == 0)
        {
            level = Level.Instance.PlayerRole.BuildingMain.BuildingLevel;
        }
        int result = 0;
        switch (type)
        {
                //研究中心
            case BuildingType.ResearchCenter:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).ResearchCenterLimit;
                break;
                //联盟中心
            case BuildingType.AllianceCenter:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).AllianceCenterLimit;
                break;
                //金矿
            case BuildingType.GoldMine:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).GoldMineLimit;
                break;
                //魔矿
            case BuildingType.ManaSource:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).ManaSourceLimit;
                break;
                //金库
            case BuildingType.GoldStorage:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).GoldStorageLimit;
                break;
                //魔法库
            case BuildingType.ManaStorage:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).ManaStorageLimit;
                break;
                //兵营
            case BuildingType.Barracks:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).BarracksLimit;
                break;
                //帐篷
            case BuildingType.Camp:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).CampLimit;
                break;
                //神社
            case BuildingType.Shrine:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).ShrineLimit;
                break;
            case BuildingType.Wall:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).WallLimit;
                break;
            case BuildingType.Tower1:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).Tower1Limit;
                break;
            case BuildingType.Tower2:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).Tower2Limit;
                break;
            case BuildingType.Tower3:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).Tower3Limit;
                break;
            case BuildingType.Tower4:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).Tower4Limit;
                break;
            case BuildingType.Tower5:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).Tower5Limit;
                break;
            case BuildingType.Tower6:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).Tower6Limit;
                break;
            case BuildingType.Tower7:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).Tower7Limit;
                break;
            case BuildingType.Trap:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).TrapLimit;
                break;
            case BuildingType.HeavyTrap:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).HeavyTrapLimit;
                break;
            case BuildingType.WorkerShack:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).WorkerShackLimit;
                break;
            case BuildingType.LuckyHouse:
                result = CharacterDefineData.Instance.Manager.MainBuildingPropertyData.GetPropertyByKeyName(level).LuckyHouseLimit;
                result = 0;
                break;    
            case BuildingType.Fence:
            case BuildingType.Gold:
            case BuildingType.BessingWall:
                // No main-building level allows these types.
                break;
            // Any other id, 0 included, throws with the type's name.
            default:
                throw new System.ArgumentOutOfRangeException(type.ToString());
        }
        return result;
    }

}
