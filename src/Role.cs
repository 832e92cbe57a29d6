/*
 * Keeps the state of one player's base: its buildings, bullets, heroes, troops, inventory and the
 * player's level, experience, fame and crystal, along with the managers that hold resources,
 * camps, research, clan and sundries. Buildings enter through CreateBuilding or AddBuilding and
 * leave through RemoveBuilding or RemoveAllBuilding, and wall, trap, camp and center views are
 * kept beside the main list. Update runs every building each frame unless building is stopped or
 * production is paused. FillPropertyByRoleRecord loads a saved RoleRecord and FillRoleRecord
 * writes the live state back. OnDebugCheat answers debug messages once InitDebugCheat has
 * subscribed it.
 */
using System.Collections.Generic;
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.Type;
using Navigation.Agent;
using Message;
using Record;
using Action = System.Action;

/// <summary>
/// Gathers the player's buildings and owned managers; many queries filter on the BuildingType
/// constants below and skip walls, traps or a level-0 alliance center.
/// </summary>
internal class Role
{
    /// <summary>
    /// Building type ids compared against BuildingBase.BuildingType; AddBuilding and RemoveBuilding
    /// use them to keep the camp, wall, trap and center views in step with the main list.
    /// </summary>
    private const int BuildingTypeResearchCenter = 2;
    private const int BuildingTypeAllianceCenter = 3;
    private const int BuildingTypeCamp = 9;
    private const int BuildingTypeWall = 11;
    private const int BuildingTypeBoomTrap = 19;
    private const int BuildingTypeGoldTrap = 20;

    /// <summary>
    /// When false, Update returns at once and no building runs, whatever the pause flag says.
    /// </summary>
    public bool buildingRun = true;

    private BuildingBase _curCreateBuilding; // 正在创建的建筑物
    /// <summary>
    /// Master list of every building this role owns, including a pending one from CreateBuilding
    /// that is not yet committed; id lookups, counts and per-frame runs all walk it in order.
    /// </summary>
    private readonly List<BuildingBase> _buildingList = new List<BuildingBase>();
    /// <summary>
    /// Filled on the first call to GetBuildingSortList and reused after that.
    /// </summary>
    private readonly List<BuildingSort> _buildingSortlist = new List<BuildingSort>();
    private readonly List<Bullet> _bulletList = new List<Bullet>();

    /// <summary>
    /// Hero data loaded from the save; FillRoleHeroRecord rebuilds or updates it before merging it
    /// back into a record.
    /// </summary>
    public List<HeroInfo> HeroInfoListForRecord = new List<HeroInfo>();

    private Troops _troops;

    private InventoryManager _inventoryManager;
    /// <summary>
    /// Holds a HeroName value as an int; values above zero mean an active hero, which HasArmy and
    /// CurActiveHero check.
    /// </summary>
    public int currentActiveHeroName;    


    private int _playerLevel = 1; // 玩家级别
    private string nickName = string.Empty;

    public readonly HeroSummonManager heroSummonManager;

    private ClanManager _clanManager;

    /// <summary>
    /// These three hold fame, crystal and experience as byte arrays from BufferBite.Bite; null
    /// means never set and the matching property then reads 0.
    /// </summary>
    private byte[] _playerFameBytes;
    private byte[] _crystalBytes;
    private byte[] _playerExpBytes;

    private GameObject _levelupObj;
    
    /// <summary>
    /// Created on the first UpdateWallLinkedBuilding call and reused for every later wall link
    /// pass.
    /// </summary>
    private NavAgent _agent;
    /// <summary>
    /// The wall and trap lists hold subsets of _buildingList and are changed only by AddBuilding,
    /// RemoveBuilding and Clean.
    /// </summary>
    private readonly List<BuildingWall> _wallList = new List<BuildingWall>();
    private readonly List<BuildingBase> _trapList = new List<BuildingBase>();

    /// <summary>
    /// The two center fields keep the building most recently added of each type; RemoveBuilding
    /// does not clear them.
    /// </summary>
    private BuildingAllianceCenter _buildingAllianceCenter;

    private BuildingResearchCenter _buildingResearchCenter;

    /// <summary>
    /// Builds the managers that are needed right away; the inventory and clan managers are created
    /// on first access through their properties.
    /// </summary>
    public Role()
    {
        ResourceManager = new ResourceManager();
        CampManager = new CampManager();
        ResearchCenterManager = new ResearchCenterManager(this);
        heroSummonManager = new HeroSummonManager(this);
        SundriesManager = new SundriesManager();
        _troops = new Troops(this);
        _producePause = false;
    }

    /// <summary>
    /// Creates the inventory manager on first read, so every caller, Clean included, always
    /// receives an instance.
    /// </summary>
    public InventoryManager InvetoryManager
    {
        get
        {
            if (_inventoryManager == null)
            {
                _inventoryManager = new InventoryManager();
            }

            return _inventoryManager;
        }
    }

    /// <summary>
    /// Reads ClanManager and InvetoryManager through their properties, so either one is created
    /// here if it did not yet exist.
    /// </summary>
    public void RegisterListener()
    {
        UnityEngine.Debug.Log("Role.RegisterListener------------------->>");
        ClanManager.RegisterListener();
        InvetoryManager.RegisterListener();
        NoticeDataManager.Instance.RegisterListener();
    }

    public void UnRegisterListener()
    {
        UnityEngine.Debug.Log("Role.UnRegisterListener------------------->>");
        ClanManager.UnRegisterListener();
        InvetoryManager.UnRegisterListener();
        NoticeDataManager.Instance.UnRegisterListener();
    }

    /// <summary>
    /// Drops references and clears the lists and the owned managers; it does not dismantle
    /// buildings or destroy bullets, and it leaves _troops null until InitTroops assigns it again.
    /// </summary>
    public void Clean()
    {
        _buildingList.Clear();
        _bulletList.Clear();
        _curCreateBuilding = null;
        HeroInfoListForRecord.Clear();
        _troops = null;
        ResourceManager.Clean();
        CampManager.Clean();
        heroSummonManager.Clean();
        SundriesManager.Clean();
        InvetoryManager.Clean();
        _levelupObj = null;
        _wallList.Clear();
        _trapList.Clear();
        _buildingAllianceCenter = null;
        _buildingResearchCenter = null;
    }

    public ResourceManager ResourceManager { get; private set; }

    public CampManager CampManager { get; private set; }

    public ResearchCenterManager ResearchCenterManager { get; private set; }

    public SundriesManager SundriesManager { get; private set; }

    public ClanManager ClanManager
    {
        // Creates the clan manager on first read and returns the same one after that.
        get { return _clanManager ?? (_clanManager = new ClanManager()); }
    }

    public string RoleName { get; set; }

    public int PlayerLevel
    {
        get { return _playerLevel; }
        set { _playerLevel = value; }
    }

    /// <summary>
    /// Reads decode the stored bytes. Each write triggers a Fame gain achievement; in Original mode
    /// for the scene's own player it also refreshes the player info UI and logs a fame level event.
    /// </summary>
    public int PlayerFame
    {
        get
        {
            if (null == _playerFameBytes)
            {
                return 0;
            }

            return BufferBite.DebiteInt(_playerFameBytes);
        }
        set
        {
            // The achievement fires before the new value is stored, and it also fires during save
            // loading because FillPropertyByRoleRecord assigns through this setter.
            AchievementManager.Instance.TriggerAchievement(AutoGenerate.Type.TriggerType.Gain, value, "Fame");
            _playerFameBytes = BufferBite.Bite(value);

            if(Level.Instance.gameScene.GameMode == GameMode.Original && this == Level.Instance.PlayerRole)
            {
                MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangePlayerInfo));
                //上传声望等级，只有玩家自己并且是原生建造时才向服务器上传
                Dictionary<string , string> eventParam = new Dictionary<string, string>();
                // Buckets fame into levels in steps of 250: 249 gives 1, 600 gives 3, and 1000 or
                // more gives 5. A negative value falls into level 1.
                int level = 0;
                if(value < 250)
                {
                    level = 1;
                }
                else if(value < 500)
                {
                    level = 2;
                }
                else if(value < 750)
                {
                    level = 3;
                }
                else if(value < 1000)
                {
                    level = 4;
                }
                else
                {
                    level = 5;
                }
                eventParam["FameLevel"] = level.ToString();
                NativeBridges.LogEventWithParam(UserLogEventDefine.FAME_CHANGE, eventParam);                
            }
        }
    }

    public int Crystal
    {
        get
        {
            if (null == _crystalBytes)
            {
                return 0;
            }
            return BufferBite.DebiteInt(_crystalBytes);
        }
        set { _crystalBytes = BufferBite.Bite(value); }
    }

    /// <summary>
    /// Writing carries surplus experience across levels: while the value meets the current level's
    /// Exp cost, the level goes up and that cost is subtracted. The remainder is stored.
    /// </summary>
    public int PlayerExp
    {
        get
        {
            if (null == _playerExpBytes)
            {
                return 0;
            }

            return BufferBite.DebiteInt(_playerExpBytes);
        }
        set
        {
            // Costs are looked up by the current _playerLevel, so the level must already be
            // correct before this is assigned; FillPropertyByRoleRecord sets _playerLevel first
            // for that reason.
            PlayerLevelInfo info =
                CharacterDefineData.Instance.Manager.PlayerLevelInfoData.GetPropertyByKeyName(_playerLevel);
            // If the table charged 100 at level 1 and 200 at level 2, setting 350 at level 1 gives
            // level 2 with 250, then level 3 with 50; a missing table row ends the loop and leaves
            // the rest stored.
            if (info != null && value >= info.Exp)
            {
                _playerLevel++;
                int newValue = value - info.Exp;

                info = CharacterDefineData.Instance.Manager.PlayerLevelInfoData.GetPropertyByKeyName(_playerLevel);

                while (info != null && newValue >= info.Exp)
                {
                    _playerLevel++;
                    newValue -= info.Exp;
                    info = CharacterDefineData.Instance.Manager.PlayerLevelInfoData.GetPropertyByKeyName(_playerLevel);
                }

                _playerExpBytes = BufferBite.Bite(newValue);

                // Plays once for the whole climb, however many levels were gained in this
                // assignment.
                LevelupEffect();

                if(Level.Instance.gameScene.GameMode == GameMode.Original && this == Level.Instance.PlayerRole)
                {
                    Dictionary<string, string> eventParam = new Dictionary<string, string>();
                    eventParam["Level"] = _playerLevel.ToString();
                    NativeBridges.LogEventWithParam(UserLogEventDefine.PLAYER_LEVEL, eventParam);                
                }
            }
            else
            {
                // No level was gained, either because the value is below the cost or because the
                // current level has no table row, so the value is stored unchanged.
                _playerExpBytes = BufferBite.Bite(value);
            }

            // Runs whether or not a level was gained, so the UI refreshes on any experience change
            // for the scene's own player in Original mode.
            if(Level.Instance.gameScene.GameMode == GameMode.Original && this == Level.Instance.PlayerRole)
            {
                MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangePlayerInfo));
            }
        }
    }

    /// <summary>
    /// Experience needed to finish the current level, taken from the level table; 0 when the level
    /// has no row.
    /// </summary>
    public int PlayerCurMaxExp
    {
        get
        {
            PlayerLevelInfo info =
                CharacterDefineData.Instance.Manager.PlayerLevelInfoData.GetPropertyByKeyName(_playerLevel);

            return info != null ? info.Exp : 0;
        }
    }

    /// <summary>
    /// On the first call, or after a failed load, it loads the level up prefab and attaches a copy
    /// to the UI camera. Later calls replay its Animation.
    /// </summary>
    private void LevelupEffect()
    {
        if (null == _levelupObj)
        {
            _levelupObj = Resources.Load("Plat/Fx/LevelUp") as GameObject;
            // If the prefab fails to load, _levelupObj stays null and the next call tries to load
            // it again.
            if (_levelupObj)
            {
                _levelupObj = Object.Instantiate(_levelupObj) as GameObject;
                _levelupObj.transform.parent = UIManager.Instance.uiCamera.transform;
                // Puts the effect at the world point of the viewport's top-left corner, then moves
                // it by a fixed local offset.
                var viewportPoint = UIManager.Instance.uiCamera.ViewportToWorldPoint(new Vector3(0, 1, 0));
                _levelupObj.transform.position = viewportPoint;
                _levelupObj.transform.localPosition += new Vector3(0, -30, -100);

                // The negative x scale mirrors the effect horizontally.
                _levelupObj.transform.localScale = new Vector3(-40, 40, 1);
            }
        }
        else
        {
            Animation ani = _levelupObj.GetComponent<Animation>();
            ani.Play();
        }
    }

    /// <summary>
    /// 玩家昵称
    /// </summary>
    public string NickName
    {
        get { return nickName; }

        set
        {
            nickName = value;

            // Unlike fame and experience, a name change refreshes player info with no game mode or
            // owner check.
            MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangePlayerInfo));
     
            UnityEngine.Debug.Log("set name to:" + value);
        }
    }

    public int CurrTitle { get; set; }

    /// <summary>
    /// 创建新建筑
    /// </summary>
    /// <param name="type"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public BuildingBase CreateBuilding(TileMap tileMap, int type, Vector3 pos, bool loadResource = true, bool force = false)
    {
        // Any previous placement that was never committed is dismantled first, so at most one
        // uncommitted building is pending at a time.
        if (_curCreateBuilding != null && !_curCreateBuilding.IsCreated())
        {
            _curCreateBuilding.Dismantle();
        }
        _curCreateBuilding = null;

        // GetBuildingNumber counts only created buildings, so uncommitted ones do not count toward
        // the limit that BuildingFactory.LimitNum returns; force skips the limit altogether.
        int count = GetBuildingNumber(type);

        // When the limit is reached and force is false, nothing is built and null is returned,
        // because _curCreateBuilding was reset above.
        if (force || count < BuildingFactory.LimitNum(type, 0))
        {
            _curCreateBuilding = BuildingFactory.CreateBuilding(this, tileMap, type, pos);

            if (_curCreateBuilding != null)
            {
                if(loadResource)
                {
                    _curCreateBuilding.LoadResource();
                }
                // The new building joins the lists at once, before it is committed, so list
                // queries that do not check IsCreated will see it.
                AddBuilding(_curCreateBuilding);
                Level.Instance.ShowMenuBuild(_curCreateBuilding);
            }
        }

        return _curCreateBuilding;
    }

    /// <summary>
    /// Dismantles a pending uncommitted building but keeps the _curCreateBuilding reference;
    /// CreateBuilding and RemoveBuilding are the members that clear it.
    /// </summary>
    public void ClearNoBuildBuilding()
    {
        if (_curCreateBuilding != null && !_curCreateBuilding.IsCreated())
        {
            _curCreateBuilding.Dismantle();
        }
    }

    /// <summary>
    /// Applies resource production, troop production and produced troop records to the matching
    /// buildings, then passes the technology record to the research center manager.
    /// </summary>
    public void ReadFuncRecord(MapDataCollection dataCollection)
    {
        ReadFuncRecord(dataCollection.resourceProducingRecords);
        ReadFuncRecord(dataCollection.troopProducingRecords);
        ReadFuncRecord(dataCollection.troopProducedRecords);
        ResearchCenterManager.ReadFuncRecord(dataCollection.troopTechnologyRecord);
    }

    /// <summary>
    /// Each record is matched to a building by its uid, cast to int; records with no matching
    /// building are skipped. A building that reports IsWorking after reading its record is started
    /// again.
    /// </summary>
    public void ReadFuncRecord<T>(MsgDataList<T> records) where T : RecordBase
    {
        foreach (var record in records)
        {
            var building = GetBuilding((int) record.uid);
            if (building != null)
            {
                building.ReadFuncRecord(record);
                if (building.IsWorking())
                {
                    building.StartWork();
                }
            }
        }
    }

    /// <summary>
    /// Applies a single record without restarting work, unlike the list overload.
    /// </summary>
    public void ReadFuncRecord<T>(T record) where T : RecordBase
    {
        var building = GetBuilding((int) record.uid);
        if (building != null) building.ReadFuncRecord(record);
    }

    public bool HasBuildingWaitingCommitCreate()
    {
        return _curCreateBuilding != null && !_curCreateBuilding.IsCreated();
    }

    public BuildingBase CurCreateBuilding
    {
        get { return _curCreateBuilding; }
    }

    /// <summary>
    /// Each building goes into the main list; camps are also given to CampManager, walls and traps
    /// to their lists, and alliance or research centers replace the stored center reference.
    /// </summary>
    public void AddBuilding(BuildingBase building)
    {
        if (building.BuildingType == BuildingTypeCamp)
        {
            BuildingCamp camp = building as BuildingCamp;
            CampManager.AddCamp(camp);
        }
        _buildingList.Add(building);
        if(building.BuildingType == BuildingTypeWall)
        {
            _wallList.Add(building as BuildingWall);
        }

        if(building.BuildingType == BuildingTypeBoomTrap || building.BuildingType == BuildingTypeGoldTrap)
        {
            _trapList.Add(building);
        }

        if(building.BuildingType == BuildingTypeAllianceCenter)
        {
            _buildingAllianceCenter = building as BuildingAllianceCenter;
        }
        else if(building.BuildingType == BuildingTypeResearchCenter)
        {
            _buildingResearchCenter = building as BuildingResearchCenter;
        }
    }

    /// <summary>
    /// The main list, the camp manager and the wall and trap lists are updated here. The
    /// center references keep the building until Clean runs.
    /// </summary>
    public void RemoveBuilding(BuildingBase building)
    {
        // The pending building reference is cleared too, so a removed placement cannot be
        // dismantled again by CreateBuilding.
        _buildingList.Remove(building);
        if (_curCreateBuilding == building)
        {
            _curCreateBuilding = null;
        }

        if (building.BuildingType == BuildingTypeCamp)
        {
            BuildingCamp camp = building as BuildingCamp;
            CampManager.Remove(camp);
        }

        if (building.BuildingType == BuildingTypeWall)
        {
            _wallList.Remove(building as BuildingWall);
        }

        if (building.BuildingType == BuildingTypeBoomTrap || building.BuildingType == BuildingTypeGoldTrap)
        {
            _trapList.Remove(building);
        }
    }

    public BuildingMain BuildingMain { get; set; }

    public void RefreshBuilding()
    {
        foreach (var building in _buildingList)
        {
            building.RefreshBuilding();
        }
    }

    /// <summary>
    /// Link data from the last pass is cleared on every non-wall building before any wall links
    /// again; reversing the order would wipe links that walls have just set.
    /// </summary>
    public void UpdateWallLinkedBuilding()
    {
        if(_agent == null)
        {
            _agent = new NavAgent(Level.Instance.gameScene.GetNavMesh(), 1f);
        }

        //清除墙有关的建筑
        foreach(BuildingBase building in _buildingList)
        {
            if(building.BuildingType == BuildingTypeWall)
            {
                continue;
            }

            building.ClearLinkedInfos();
        }

        //重新连接建筑
        foreach(BuildingWall wall in _wallList)
        {
            wall.UpdateLinkedBuilding(_agent);
        }
    }

    /// <summary>
    /// Returns the share of total maximum HP held by destroyed buildings. Walls, traps and a
    /// level-0 alliance center are left out. With HpMax 100, 200 and 300 and only the 200
    /// destroyed, the result is 200/600, about 0.33. An empty set gives 0, not NaN.
    /// </summary>
    public float BuildingTotalDamagePercent()
    {
        int hp = 0; int damagedHp = 0;
        foreach(BuildingBase building in _buildingList)
        {
            // A building counts fully or not at all: IsDestroyed adds all of its HpMax, and
            // partial damage adds nothing.
            if(building.BuildingType == BuildingTypeWall ||
                building.BuildingType == BuildingTypeBoomTrap ||
                building.BuildingType == BuildingTypeGoldTrap ||
                (building.BuildingLevel == 0 && building.BuildingType == BuildingTypeAllianceCenter))
            {
                continue;
            }

            hp += building.HpMax;
            if (building.IsDestroyed())
            {
                damagedHp += building.HpMax;
            }
        }

        if(hp == 0)
        {
            return 0;
        }

        return (float)damagedHp / (float)hp;
    }

    /// <summary>
    /// Divides the given hp by the summed HpMax of all buildings except walls and traps; a level-0
    /// alliance center is counted here. It returns 0 when that sum is 0.
    /// </summary>
    public float BuildingHpPercent(int hp)
    {
        int totalHp = 0;
        foreach (BuildingBase building in _buildingList)
        {
            if(building.BuildingType == BuildingTypeWall ||
                building.BuildingType == BuildingTypeBoomTrap ||
                building.BuildingType == BuildingTypeGoldTrap)
            {
                continue;
            }

            totalHp += building.HpMax;
        }

        if(totalHp == 0)
        {
            return 0;
        }

        return (float)hp / (float)totalHp;
    }

    /// <summary>
    /// Only bullets the factory actually created are tracked; a null result is returned without
    /// being stored.
    /// </summary>
    public Bullet CreateBullet(Vector3 startPos, Vector3 endPos, int type)
    {
        var bullet = BulletFactory.CreateBullet(this, startPos, endPos, type);
        if (bullet != null)
            _bulletList.Add(bullet);
        return bullet;
    }

    /// <summary>
    /// 获取本场景中已有的某种类型Bullet实例.
    /// </summary>
    public Bullet GetExistBullet(int type)
    {
        // Returns the first tracked bullet whose BulletName equals type, in creation order.
        for (int i = 0; i < _bulletList.Count; i++)
        {
            if (_bulletList[i].BulletName == type)
            {
                return _bulletList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Stops tracking the bullet and then destroys it.
    /// </summary>
    public void RemoveBullet(Bullet bullet)
    {
        _bulletList.Remove(bullet);
        bullet.Destroy();
    }

    /// <summary>
    /// 获取建筑物的类型
    /// </summary>
    /// <param name="sort"></param>
    /// <param name="list"></param>
    public void GetBuildingDefineListBySortType(int sort, List<BuildingDefines> list)
    {
        // The caller's list is cleared and refilled with every building definition of the given
        // sort except Tower6, in ascending StoreOrder.
        list.Clear();
        BuildingSort type = (BuildingSort) sort;
        List<BuildingDefines> defines = CharacterDefineData.Instance.Manager.BuildingDefinesData.BuildingDefinesList;

        foreach (var define in defines)
        {
            if (define.BuildingType == BuildingType.Tower6)
            {
                continue;
            }

            if (define.Sort == type)
            {
                list.Add(define);
            }
        }

        list.Sort(CompareBuildingSort);
    }

    private int CompareBuildingSort(BuildingDefines a, BuildingDefines b)
    {
        // Subtraction gives a negative, zero or positive result, which List.Sort needs in order to
        // put lower StoreOrder values first.
        return a.StoreOrder - b.StoreOrder;
    }

    public List<BuildingSort> GetBuildingSortList()
    {
        // Fills the cache once with every BuildingSort value in enum order; later calls return the
        // same list instance.
        if (_buildingSortlist.Count == 0)
        {
            foreach (BuildingSort us in BuildingSort.GetValues(typeof (BuildingSort)))
            {
                _buildingSortlist.Add(us);
            }
        }

        return _buildingSortlist;
    }

    /// <summary>
    /// Counts only buildings that report IsCreated, so a pending placement never adds to the count.
    /// </summary>
    public int GetBuildingNumber(int buildingType)
    {
        int count = 0;

        for (int i = 0; i < _buildingList.Count; i++)
        {
            BuildingBase building = _buildingList[i];

            if (!building.IsCreated() || building.BuildingType != buildingType)
            {
                continue;
            }

            count++;
        }

        return count;
    }

    /// <summary>
    /// Linear search by building id; the first match wins, and null is returned when none matches.
    /// </summary>
    public BuildingBase GetBuilding(int id)
    {
        for (int i = 0; i < _buildingList.Count; i++)
        {
            if (_buildingList[i].id == id)
            {
                return _buildingList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the highest-level building of the type; on equal levels the earlier one is kept.
    /// Because the bar starts at 0, level-0 buildings are never returned.
    /// </summary>
    public BuildingBase GetBuildingByType(int buildingType)
    {
        int level = 0;
        BuildingBase retBuilding = null;

        for (int i = 0; i < _buildingList.Count; i++)
        {
            BuildingBase building = _buildingList[i];
            if (building.BuildingType != buildingType)
            {
                continue;
            }

            if (building.BuildingLevel > level)
            {
                level = building.BuildingLevel;
                retBuilding = building;
            }
        }

        return retBuilding;
    }

    /// <summary>
    /// Copies references into the caller's list after clearing it, so the caller can change its
    /// list without touching the role's own.
    /// </summary>
    public void GetAllBuilding(List<BuildingBase> buildingList)
    {
        buildingList.Clear();
        for (int i = 0; i < _buildingList.Count; i++)
        {
            BuildingBase building = _buildingList[i];
            buildingList.Add(building);
        }
    }

    /// <summary>
    /// Returns the live internal list; adding or removing through it bypasses the wall, trap and
    /// camp bookkeeping.
    /// </summary>
    public List<BuildingBase> BuildingList
    {
        get { return _buildingList; }
    }


    public void GetAllBuildingBlockPoly(List<Navigation.NavPoly> polyList)
    {
        polyList.Clear();
        for (int i = 0; i < _buildingList.Count; i++)
        {
            BuildingBase building = _buildingList[i];
            polyList.Add(building.GetBlockPoly());
        }
    }

    /// <summary>
    /// Allocates a new list on every call and keeps each building whose blocking polygon touches
    /// the circle of radius area around targetPos.
    /// </summary>
    public void GetBuildingsInArea(Vector3 targetPos, float area,out List<BuildingBase> buildingList)
    {
        buildingList = new List<BuildingBase>();
        for (int i = 0; i < _buildingList.Count; i++)
        {
            BuildingBase building = _buildingList[i];
            if( building.GetBlockPoly().IsIntersectCircularFast(targetPos, area))
            {
                buildingList.Add(building);
            }
        }
    }

    /// <summary>
    /// With bOnlyUnselect, buildings that are not created yet or are currently selected are left
    /// out before the type test.
    /// </summary>
    public void GetAllBuildingByType(int buildingType, List<BuildingBase> buildingList, bool bOnlyUnselect = false)
    {
        buildingList.Clear();
        for (int i = 0; i < _buildingList.Count; i++)
        {
            BuildingBase building = _buildingList[i];

            if (bOnlyUnselect && (!building.IsCreated() || building.IsSelected()))
            {
                continue;
            }

            if (building.BuildingType == buildingType)
            {
                buildingList.Add(building);
            }
        }
    }

    /// <summary>
    /// Returns 0 when no building of the type exists.
    /// </summary>
    public int GetHeightestBuildingLevel(int buildingType)
    {
        int level = 0;
        for (int i = 0; i < _buildingList.Count; i++)
        {
            BuildingBase building = _buildingList[i];
            if (building.BuildingType == buildingType && building.BuildingLevel > level)
            {
                level = building.BuildingLevel;
            }
        }
        return level;
    }

    public BuildingAllianceCenter AllianceCenter
    {
        get
        {
            return _buildingAllianceCenter;
        }
    }

    public BuildingResearchCenter ResearchCenter
    {
        get
        {
            return _buildingResearchCenter;
        }
    }

    public List<BuildingWall> wallList
    {
        get
        {
            return _wallList;
        }
    }

    public List<BuildingBase> trapList
    {
        get
        {
            return _trapList;
        }
    }

    /// <summary>
    /// 找出所有喜好建筑物
    /// </summary> 
    public bool GetAllBuildingByFavorite(int favorite , List<BuildingBase> buildingList)
    {
        buildingList.Clear();
        //==== 根据配置表跟具喜好查找出所有建筑物
        Favorite type = (Favorite)favorite;
        for(int i = 0;i < _buildingList.Count; ++i)
        {
            BuildingBase temp = _buildingList[i];
            if(temp.IsDestroyed())
            {
                continue;
            }

            if (temp.BuildingLevel == 0 && temp.BuildingType == BuildingTypeAllianceCenter)
            {
                continue;
            }

            if(temp.IsMatchFavorite(favorite))
            {
                buildingList.Add(temp);
            }
        }

        // Captured before the fallback pass, so true means the list holds real favorite matches
        // and false means it holds fallback targets or nothing.
        bool inFavorite = buildingList.Count > 0;

        if(type != Favorite.Any &&  buildingList.Count == 0)
        {
            for(int i = 0; i < _buildingList.Count; ++i)
            {
                BuildingBase temp = _buildingList[i];
                if(temp.IsDestroyed())
                {
                    continue;
                }

                if (temp.BuildingLevel == 0 && temp.BuildingType == BuildingTypeAllianceCenter)
                {
                    continue;
                }

                // Reads the candidate building's own target type as a Favorite so that wall-type
                // targets stay out of the fallback.
                Favorite hisFavorite = (Favorite)temp.BuildingTargetType;
                if(hisFavorite == Favorite.Wall)
                {
                    continue;
                }

                buildingList.Add(temp);
            }
        }

        return inFavorite;
    }

    /// <summary>
    /// 判断是否有喜好的建筑物
    /// </summary>
    /// <param name="favorite"></param>
    /// <returns></returns>
    public bool HasFavoriteBuilding(int favorite)
    {             
        for (int i = 0; i < _buildingList.Count; ++i)
        {
            BuildingBase temp = _buildingList[i];
            if (temp.IsDestroyed())
            {
                continue;
            }

            if (temp.IsMatchFavorite(favorite))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first standing wall whose blocking polygon contains the point, or null.
    /// </summary>
    public BuildingWall GetWallByPos(Vector3 pt)
    {
        int type = BuildingTypeWall;
        foreach (var building in _buildingList)
        {
            if (building.BuildingType != type || building.IsDestroyed())
                continue;

            if (building.GetBlockPoly().IsInPoly(pt))
            {
                return building as BuildingWall;
            }
        }

        return null;
    }

    /// <summary>
    /// Among destroyed walls whose polygon center lies within availableDist of pt, returns the
    /// nearest. Squared distances are compared, so no square root is needed; minDist at -1 marks
    /// that no candidate has been found yet.
    /// </summary>
    public BuildingWall GetNearestDestroyedWall(Vector3 pt, float availableDist)
    {
        BuildingWall wall = null;
        int type = BuildingTypeWall;
        float minDist = -1;
        float availableDist2 = availableDist * availableDist;
        foreach (var building in _buildingList)
        {
            if (building.BuildingType != type || !building.IsDestroyed())
                continue;

            var newDist = (building.GetBlockPoly().Center - pt).sqrMagnitude;
            if (newDist > availableDist2)
            {
                continue;
            }


            if (minDist < 0 || newDist < minDist)
            {
                minDist = newDist;
                wall = building as BuildingWall;
            }
        }

        return wall;
    }

    /// <summary>
    /// True if any camp has capacity above zero or an active hero is set; camps are checked first.
    /// </summary>
    public bool HasArmy()
    {
        List<BuildingBase> list = new List<BuildingBase>();
        GetAllBuildingByType(BuildingTypeCamp, list);
        if (list.Count > 0)
        {
            foreach (BuildingCamp camp in list)
            {
                if (camp.capacity > 0)
                {
                    return true;
                }
            }
        }

        if (currentActiveHeroName > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the summoned hero for currentActiveHeroName, or null when no hero is active.
    /// </summary>
    public HeroBase CurActiveHero
    {
        get
        {
            if (currentActiveHeroName > 0)
            {
                return heroSummonManager.GetHeroByType((HeroName)currentActiveHeroName);
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Copies the configured settings for every troop type into the caller's list after clearing
    /// it.
    /// </summary>
    public void GetSoldierInfos(List<AllTroopSettingsProperty> troopSettings)
    {
        troopSettings.Clear();
        List<AllTroopSettingsProperty> infos = CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.AllTroopSettingsPropertyList;
        troopSettings.AddRange(infos);
    }

    public AllTroopSettingsProperty GetSoldierInfo(int troopType)
    {
        return CharacterDefineData.Instance.Manager.AllTroopSettingsPropertyData.GetPropertyByKeyName((TroopName) troopType);
    }

    public void GetHeroInfos(List<AllHeroSettingsProperty> heroSettings)
    {
        heroSettings.Clear();
        List<AllHeroSettingsProperty> infos = CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.AllHeroSettingsPropertyList;
        heroSettings.AddRange(infos);
    }

    public AllHeroSettingsProperty GetHeroInfo(int type)
    {
        return CharacterDefineData.Instance.Manager.AllHeroSettingsPropertyData.GetPropertyByKeyName((HeroName)type);
    }

    // 训练
    public void InitTroops(HeroInfo heroInfo, List<DropedTroopInfo> soliderList)
    {
        _troops = CreateTroops(heroInfo, soliderList);
    }

    public void InitTroops(Troops troops)
    {
        _troops = troops;
    }

    /// <summary>
    /// Reads camps from the scene's PlayerRole, not from this instance. Soldier counts are merged
    /// per troop type, and the research level of each type is taken from this role's
    /// ResearchCenterManager when the type first appears.
    /// </summary>
    public List<DropedTroopInfo> CollectTroopInfos()
    {
        List<BuildingBase> campList = new List<BuildingBase>();
        
        Level.Instance.PlayerRole.GetAllBuildingByType(BuildingTypeCamp, campList , false);

        List<DropedTroopInfo> dropedInfoList = new List<DropedTroopInfo>();
        foreach (BuildingCamp camp in campList)
        {
            for (int k = 0; k < camp.SoldierType.Count; k++)
            {
                int troopTyp = camp.SoldierType[k];
                int idx = dropedInfoList.FindIndex(tmp => tmp.type == troopTyp);

                if (idx >= 0)
                {
                    // Type, count and level are stored as bytes, and counts from later camps of
                    // the same type are added onto the first entry.
                    dropedInfoList[idx].number += (byte)camp.SoldierNum[k];
                }
                else
                {
                    DropedTroopInfo tmp = new DropedTroopInfo((byte)troopTyp, (byte)camp.SoldierNum[k], (byte)ResearchCenterManager.GetTroopData(troopTyp).Level);
                    dropedInfoList.Add(tmp);
                }
            }
        }

        return dropedInfoList;
    }

    /// <summary>
    /// Prefers the live summoned hero's info; otherwise it searches the loaded records for
    /// currentActiveHeroName. A negative name returns null at once.
    /// </summary>
    public HeroInfo CurActiveHeroInfo()
    {
        if (CurActiveHero != null)
        {
            return CurActiveHero.Info;
        }
        else
        {
            List<HeroInfo> infoList = HeroInfoListForRecord;
            int name = this.currentActiveHeroName;
            if(name < 0)
            {
                return null;
            }
            foreach (var info in infoList)
            {
                if (info.HeroName == name)
                {
                    return info;
                }
            }
            return null;
        }
    }


    /// <summary>
    /// Builds a new Troops from the dropped soldier list together with the clan's soldier info,
    /// then attaches the hero; the role's current _troops is not changed.
    /// </summary>
    public Troops CreateTroops(HeroInfo heroInfo, List<DropedTroopInfo> soliderList)
    {
        Troops troops = new Troops(this);
        troops.InitSoldierTroops(soliderList, ClanManager.soldierInfoList);
        troops.InitHeroInfo(heroInfo);
        return troops;
    }

    public Troops Troops
    {
        get { return _troops; }
    }

    private bool _producePause;

    /// <summary>
    /// While paused, Update skips every building's Run and the sundries update.
    /// </summary>
    public void ProducePause(bool bPause)
    {
        _producePause = bPause;
    }

    /// <summary>
    /// Runs each building once in list order, then updates the sundries manager.
    /// </summary>
    public void Update()
    {
        if (!buildingRun)
        {
            return;
        }
        if (_producePause)
        {
            return;
        }
        for (int i = 0; i < _buildingList.Count; i++)
        {
            BuildingBase building = _buildingList[i];
            building.Run();
        }

        SundriesManager.Update();
    }

    public void StartBuildingWork()
    {
        for (int i = 0; i < _buildingList.Count; i++)
        {
            BuildingBase building = _buildingList[i];
            building.StartWork();
        }
    }

    /// <summary>
    /// Dismantles every building while walking the list, then clears the list once afterwards; the
    /// wall, trap, camp and center collections are not changed here.
    /// </summary>
    public void RemoveAllBuilding()
    {
        foreach (BuildingBase building in _buildingList)
        {
            building.DismantleNotClearList();
        }

        _buildingList.Clear();
        _curCreateBuilding = null;
    }

    public void ResetAllBuilding()
    {
        foreach (BuildingBase building in _buildingList)
        {
            building.Reset();
        }
    }

    /// <summary>
    /// Returns null outside a SceneBuilding, when nothing is selected, or when the selected actor
    /// is not a building.
    /// </summary>
    public BuildingBase CurSelBuilding()
    {
        SceneBuilding sceneBuilding = Level.Instance.gameScene as SceneBuilding;
        if (sceneBuilding == null)
        {
            return null;
        }
        ActorBase actor = sceneBuilding.GetCurSelActor();
        if (actor != null)
        {
            return actor as BuildingBase;
        }
        return null;
    }

    public ActorBase CurPickActor()
    {
        SceneBuilding sceneBuilding = Level.Instance.gameScene as SceneBuilding;
        if (sceneBuilding == null)
        {
            return null;
        }
        return sceneBuilding.GetCurPickActor();
    }

    /// <summary>
    /// 是否存在目标建筑
    /// </summary>
    /// <returns></returns>
    public bool TargetBuildingExist()
    {
        foreach (BuildingBase building in _buildingList)
        {
            if (building.BuildingType <= 0)
            {
                continue;
            }

            if(building.BuildingType == BuildingTypeWall ||
                building.BuildingType == BuildingTypeBoomTrap ||
                building.BuildingType == BuildingTypeGoldTrap)
            {
                continue;
            }

            if (building.BuildingLevel == 0 && building.BuildingType == BuildingTypeAllianceCenter)
            {
                continue;
            }

            if (!building.IsDestroyed())
            {
                return true;
            }
        }

        return false;
    }

    #region RoleRecord

    /// <summary>
    /// 读取整个玩家存档
    /// </summary>
    public void FillPropertyByRoleRecord(RoleRecord record)
    {
        HeroInfoListForRecord.Clear();
        foreach (RecordHeroInfo recordHeroInfo in record.HeroInfoList)
        {
            HeroInfoListForRecord.Add(new HeroInfo(recordHeroInfo));
        }

        // Equipment from the record is added to whatever the inventory already holds; nothing is
        // cleared first.
        InvetoryManager.AddRangeUnsafe(record.EquipmentInfoList);
        this.currentActiveHeroName = record.CurrentActiveHeroName;       
        InvetoryManager.CurrentSlot = record.MaxEquipmentCount;
        this._playerLevel = record.PlayerLevel;
        this.PlayerExp = record.PlayerExp;
        this.PlayerFame = record.PlayerFame;
        this.Crystal = record.Crystal;
        StageLevelSaveData.Instance.LoadStageLeveldata(record.StageLevelInfoList.ToArray());
    } 

    /// <summary>
    /// 顺带顺便填充英雄数据.
    /// </summary>
    public void FillRoleHeroRecord(RoleRecord record)
    {
        // In Original mode the hero list is rebuilt from the live heroes. In other modes only the
        // entry for the dropped hero, if any, is refreshed from it.
        if (Level.Instance.gameScene.GameMode == GameMode.Original)
        {
            HeroInfoListForRecord.Clear();
            foreach (HeroBase tmp in HeroUpdateManager.getHeroList())
            {
                HeroInfoListForRecord.Add(tmp.Info);
            }
        }
        else
        {
            // Reads _troops directly, so InitTroops must have set it after any Clean before this
            // runs outside Original mode.
            if (_troops.dropedHero != null)
            {
                foreach (HeroInfo hero in HeroInfoListForRecord)
                {
                    if (hero.HeroName == (int)_troops.dropedHero.HeroName)
                    {
                        hero.fill(_troops.dropedHero);
                    }
                }
            }
        }

        // Merges by HeroName: a matching record is overwritten in place and marked modify only if
        // writeToRecord flagged a change; an unmatched hero is appended and marked add. Records
        // with no hero in the list are kept as they are.
        for (int i = 0; i < HeroInfoListForRecord.Count; i++)
        {
            bool found = false;
            HeroInfo hero = HeroInfoListForRecord[i];

            // 对已有的
            for (int j = 0; j < record.HeroInfoList.Count; j++)
            {
                RecordHeroInfo recordHero = record.HeroInfoList[j];
                if (hero.HeroName == recordHero.HeroName)
                {
                    found = true;
                    hero.writeToRecord(recordHero);
                    if (recordHero.isChanged)
                    {
                        record.SetHeroInfoListChanged();
                        recordHero.changedType = MsgDataChangedType.modify;
                    }
                    break;
                }
            }

            // 对未找到的
            if (!found)
            {
                RecordHeroInfo newHeroRecord = hero.toRecord();
                newHeroRecord.changedType = MsgDataChangedType.add;
                record.HeroInfoList.Add(newHeroRecord);
                record.SetHeroInfoListChanged();
            }
        }
    }

    /// <summary>
    /// Replaces the record's equipment list with a fresh conversion of every item in the inventory.
    /// </summary>
    public void FillRoleEquipment(RoleRecord record)
    {
        record.EquipmentInfoList.Clear();
        foreach (var equip in InvetoryManager.GetEquipmentInfoList())
        {
            record.EquipmentInfoList.Add(equip.ToRecord());
        }
    }

    /// <summary>
    /// 将当前玩家信息转存到玩家记录中。
    /// </summary>
    public void FillRoleRecord(RoleRecord record)
    {
        // Hero and equipment data are merged first, and then the scalar fields are copied from the
        // decoded properties.
        FillRoleHeroRecord(record);
        FillRoleEquipment(record);
        record.CurrentActiveHeroName = this.currentActiveHeroName;      
        record.MaxEquipmentCount = InvetoryManager.CurrentSlot;
        record.PlayerFame = PlayerFame;
        record.PlayerLevel = PlayerLevel;
        record.PlayerExp = PlayerExp;
        record.Crystal = Crystal;
    }
    #endregion

    public HeroSummonManager GetHeroSummonManager()
    {
        return heroSummonManager;
    }

    public void InitDebugCheat()
    {
        // Listens once, however often a scene asks.
        MsgCenter.DebugCenter.RemoveListener(OnDebugCheat, MsgInternalDefine.Debug);
        MsgCenter.DebugCenter.AddListener(OnDebugCheat, MsgInternalDefine.Debug);
    }

    /// <summary>
    /// Parses the third argument as a long when it is present; if it is missing or cannot be
    /// parsed, value stays -1 and each case picks its own default. The message type then selects
    /// one debug action.
    /// </summary>
    private void OnDebugCheat(MsgBase msg)
    {
        if (this == null)
        {
            return;
        }
        MsgDebug debugMsg = msg as MsgDebug;
        long value = -1;
        string vStr = debugMsg.args.Length < 3 ? string.Empty : debugMsg.args[2].Trim();
        if (vStr == null || vStr.Equals(string.Empty))
        {
        }
        else
        {
            try
            {
                value = long.Parse(vStr);
            }
            catch (System.Exception) 
            {
            }            
        }

        if (debugMsg != null)
        {
            switch (debugMsg.msgType)
            {
                case MsgDebugDefine.Rich: //..富豪
                    {
                        // With no argument each resource rises by 10000; crystal takes the value
                        // cast to int.
                        if (value == -1)
                        {
                            value = 10000;
                        }
                        ResourceManager.AddMana(value);
                        ResourceManager.AddGold(value);
                        ResourceManager.AddCrystal((int)value);
                    }
                    break;
                case MsgDebugDefine.item: //..物品
                {
                    Level.Instance.PlayerRole.InvetoryManager
                        .SendAddEquipmentByNameToServer((int) value, InventoryManager.CreateEquipmentByNameReason.Tutorial, true);
                    GMCommands.IsDebugEquipment = true;
                }
                    break;
                case MsgDebugDefine.levelup: //..升级
                    break;
                case MsgDebugDefine.levelupMax: //..升满级
                    break;
                case MsgDebugDefine.hlevelup: //..升英雄级
                    {
                        // Levels every live hero value times and resets its experience after each
                        // level; with no argument each hero gains one level.
                        if (value == -1)
                        {
                            value = 1;
                        }
                        foreach (HeroBase hero in HeroUpdateManager.getHeroList())
                        {
                            for (long i = 0; i < value; i++)
                            {
                                hero.LevelUp(true);
                                hero.CurrentExp = 0;
                            }
                        }
                    }
                    break;
                case MsgDebugDefine.itemRange://..装备范围
                    {
                        HeroEquipmentPackage.dbgShowRange = !HeroEquipmentPackage.dbgShowRange;
                    }
                    break;
                case MsgDebugDefine.killAll:
                    {
                        List<BuildingBase> buildingList = new List<BuildingBase>();
                        GetAllBuildingByType(BuildingTypeCamp, buildingList, false);
                        if (buildingList.Count > 0)
                        { 
                            foreach(BuildingCamp building in buildingList)
                            {
                                building.RemovAllSolider();
                            }
                        }
                    }
                    break;
                case MsgDebugDefine.locklevel:
                    {
                        StageLevelSaveData.Instance.SetStageLevelInfoList.Clear();
                        // Rebuilds 15 stage entries with ids 0 to 14 as unfinished with zero
                        // stars, and resets both production bonuses to 0.
                        for(int i = 0; i < 15 ; i++)
                        {
                            StageLevelInfo info = new StageLevelInfo();
                            info.LevelID = i;
                            info.IsFinish = false;
                            info.StarNumber = 0;
                            StageLevelSaveData.Instance.SetStageLevelInfoList.Add(info);
                        }
                        StageLevelSaveData.Instance.GoldAdditionProduction = 0;
                        StageLevelSaveData.Instance.EnergyAdditionProduction = 0;
                    }
                    break;
                case MsgDebugDefine.unlocklevel:
                    {
                        StageLevelSaveData.Instance.SetStageLevelInfoList.Clear();
                        // Marks the same 15 stages finished with 3 stars and sets both production
                        // bonuses to 7.5.
                        for (int i = 0; i < 15; i++)
                        {
                            StageLevelInfo info = new StageLevelInfo();
                            info.LevelID = i;
                            info.IsFinish = true;
                            info.StarNumber = 3;
                            StageLevelSaveData.Instance.SetStageLevelInfoList.Add(info);
                        }
                        StageLevelSaveData.Instance.GoldAdditionProduction = 7.5f;
                        StageLevelSaveData.Instance.EnergyAdditionProduction = 7.5f;
                    }
                    break;
                case MsgDebugDefine.eventrun:
                    {
                        ConfigManager.Instance.DebugGameEventHelp = true;
                        EventManage.Instance.InitiativeEvent();
                        EventManage.Instance.LoadEventRun();
                    }
                    break;
                case MsgDebugDefine.eventstop:
                    break;
                case MsgDebugDefine.lang:
                    {
                        // Only the argument strings chs and eng change the language; anything else
                        // is ignored.
                        if (vStr == "chs")
                        {
                            Localization.instance.currentLanguage = vStr;
                        }
                        else if (vStr == "eng")
                        {
                            Localization.instance.currentLanguage = vStr;
                        }
                    }
                    break;
                case MsgDebugDefine.level:
                    {
                        LevelupEffect();
                    }
                    break;
                case MsgDebugDefine.AttackPlayer:
                    {
                        BattleLogManager.Instance.AttackPlayer(value);
                    }
                    break;
                case MsgDebugDefine.TestSkip:
                    {
                        // Sends a skip tutorial message for the stored player id at once, outside
                        // the normal send queue.
                        CgSkipTutorial csTutor = MessageFactory.NewMessage((int) MessageIdentifier.CgSkipTutorialId) as CgSkipTutorial;
                        csTutor.PlayerId = MapDataCollection.PlayerId;
                        NetMessageCenter.Instance.SendMessageImmediately(csTutor);
                    }
                    break;
            }
        }
    }
}
