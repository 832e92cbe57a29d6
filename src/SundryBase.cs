/*
 * Obstacle actor on the tile map that its role pays to remove over time. StartRemove pays the
 * cost, whose callback enters the Remove state, and that state starts the timer and progress bar.
 * Every Run then calls Update, which recomputes the seconds left, refreshes the bar and asks
 * WorkerManage to send a worker. Update calls Dismantle once no time is left. A crystal speed-up
 * can shorten or finish the countdown, and RemoveCancel refunds it. The timer values round-trip
 * through RecordSundry, so a loaded obstacle resumes its countdown. The walkable nav polys around
 * the obstacle supply positions for workers.
 */
using System.Collections.Generic;
using Navigation;
using Record;
using UnityEngine;
using Message;
using AutoGenerate.Data;
using AutoGenerate.Type;

class SundryBase :
    ActorBase
{
    /// <summary>
    /// Unique id in the sundry uid pool; it is released on dismantle only when it is 0 or above.
    /// </summary>
    public int id;

    private enum StateType
    {
        Common   , // 默认状态
        Remove   , // 改建状态
        Destroyed, // 被拆除了
    }
    private readonly int _sundryType;
    private readonly float _removeCost;
    private readonly CostType _costType;

    protected ItemProgressBar _removeProgressBar;
    /// <summary>
    /// Seconds requested by the last SpeedRemove, held until the crystal cost callback applies
    /// them.
    /// </summary>
    private float _speededTime;
    /// <summary>
    /// Last clock reading from TimerManager, in the same seconds as the start and end times.
    /// </summary>
    private long _removeNowTime;
    private long _removeStartTime;
    private long _removeEndTime; // 结束改建的时间
    /// <summary>
    /// End time minus the last reading; it can go negative once the time is up.
    /// </summary>
    private int _removeLeftTime;

    private SundryBase.StateType _state;

    private Vector3 _lastPos = Vector3.zero;
    /// <summary>
    /// Walkable polys cut around this obstacle; they are owned here and destroyed when the list is
    /// rebuilt.
    /// </summary>
    private readonly List<NavPoly> _canWalkPolyList = new List<NavPoly>();
    
    public SundryBase(Role role,
                      TileMap tilemap,
                      Vector3 pos,
                      int sundryType,
                      int buildSize,
                      int blockSize):
        base(role, tilemap)
    {
        _sundryType = sundryType;
        CreateTile(_tileMap,
                   pos,
                   ((ObstacleType)_sundryType).ToString(),
                   buildSize,
                   blockSize);
        // 先创建, 再建立数据表引用
        ObstacleType type = (ObstacleType)_sundryType;
        ObstacleDefines property = CharacterDefineData.Instance.Manager.ObstacleDefinesData.GetPropertyByKeyName(
            type);
        _costType		= property.CostType;
        _removeCost		= property.Cost;
        // _removeLeftTime is still 0 here, so the obstacle starts in Common with no bar.
        GotoState(SundryBase.StateType.Common);
    }

    private void CreateTile(TileMap tilemap, 
                            Vector3 pos, 
                            string name, 
                            int buildSize, 
                            int blockSize)
    {
        SaveCurSelOriginalPos(true);
        // Without a tile map no tiles are made; GetBuildPoly then returns null and Dismantle
        // returns at once.
        if (tilemap != null)
        {
            _buildingTile = new Tile("Sundry_"+name, tilemap, 
                                     this, TileType.Sundry, 
                                     pos, buildSize, buildSize, "building", "sundryPlat");
            _blockTile = new Tile("block", null, 
                                  this, TileType.Block, 
                                  pos, blockSize, blockSize, BlockFlagName, string.Empty);
            _buildingTile.AddChild(_blockTile);
        }
    }

    protected override void CreateSpriteAnimation()
    {
        base.CreateSpriteAnimation();
        // 影子
        float scale = Level.Instance.gameScene.sceneMap.buildCellSize;

        // Only these three types get a shadow, loaded from ActorShadowPathName plus the type name.
        if (SundryType == (int)ObstacleType.BigStone
           || SundryType == (int)ObstacleType.LargeStone
           || SundryType == (int)ObstacleType.Wall) //开始的时候是没有影子的
        {
            string name = ((ObstacleType)SundryType).ToString();

            _actorShadow = Resources.Load(ActorShadowPathName + name) as GameObject;
            _actorShadow = UnityEngine.Object.Instantiate(_actorShadow) as GameObject;
            tk2dSprite mySprite = _actorShadow.GetComponent("tk2dSprite") as tk2dSprite;
            // Shadow scale follows the map cell size: a cell size of 2 gives a sprite scale of 10
            // by 10.
            mySprite.scale = new Vector3(5*scale, 5*scale);
            _actorShadow.transform.rotation = Quaternion.Euler(270, 0, 0);
            _actorShadow.transform.parent = _blockTile.Root.transform;
            _actorShadow.transform.position = _blockTile.Root.transform.position;
            Vector3 tempV3 = _actorShadow.transform.position;
            // Moved 1.5 units from the block root along the main camera's view direction.
            _actorShadow.transform.position = tempV3 + Camera.mainCamera.transform.forward*1.5f;
        }
    }

    protected override string ActorShadowPathName
    {
        get { return "Plat/tkData/Sprite/sundryShadow";}
    }

    protected void ShowRemoveProgressBar()
    {
        if (_topHintManager == null)
        {
            return;
        }

        // The bar is taken from the pool once and kept until HideRemoveProgressBar returns it;
        // later calls only show it and reposition it.
        if (_removeProgressBar == null)
        {
            GameObject o = ObjectPoolManager.Instance.CreateObject("ui/UpgradeProgressBar");
            o.name = ((BuildingType)_sundryType).ToString() + "_removeProgressBar";
            _removeProgressBar = o.GetComponent<ItemProgressBar>();
            Level.Instance.AttachGameUI(_removeProgressBar.transform);
            _removeProgressBar.DeActive();
            _topHintManager.Add(o, TopHintType.ProcessBar, 4.8f);
        }

        _topHintManager.Show(TopHintType.ProcessBar);
        _topHintManager.RePosition();
        _removeProgressBar.transform.localScale = Vector3.one;
    }

    protected void HideRemoveProgressBar()
    {
        if (_topHintManager == null)
        {
            return;
        }

        if (_removeProgressBar == null)
        {
            return;
        }

        _topHintManager.Remove(_removeProgressBar.gameObject);
        // Returned under the same path it was created with, so the pool stacks it instead of
        // destroying it.
        ObjectPoolManager.Instance.RemoveObject("ui/UpgradeProgressBar", _removeProgressBar.gameObject);
        _removeProgressBar = null;
    }
    
    public override NavPoly GetBuildPoly()
    {
        return _buildingTile != null ? _buildingTile.GetPoly() : null;
    }
	
	public int SundryType
	{
		get { return _sundryType; }
	}
	
    //----------------remove-----------
    public override string BuildingName
    {
        get
        {
            return Localization.instance.Get(((ObstacleType)_sundryType).ToString());
        }
    }
    public float RemoveCost
    {
        get { return _removeCost; }
    }
    public CostType CostType
    {
        get { return _costType; }
    }
    public void PutOnNavMesh(NavMesh navMesh)
    {
        // The nav mesh is separated along the building poly only in Normal mode. It is separated
        // along the block poly in every mode, and then the walk list is rebuilt from both.
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Normal)
        {
            navMesh.SeparationPolyByFlagPloy(_buildingTile.GetPoly());
        }
        navMesh.SeparationPolyByFlagPloy(_blockTile.GetPoly());
        UpdateWalkPolyList();
    }

    public override void Dismantle()
    {
        // A cleared tile means the obstacle was already dismantled, so a second call does nothing.
        if (_buildingTile == null)
        {
            return;
        }
        // Only the player's own obstacles in Normal mode report the removal, recorded while the
        // tiles are still in place.
        if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Normal && _role == Level.Instance.PlayerRole)
        {
            CgRecordSundry  cgRecordSundry= (CgRecordSundry)MessageFactory.NewMessage(MessageID.CG_RECORD_SUNDRY);      
            RecordSundry record = new RecordSundry();
            SaveToRecord(record);
            cgRecordSundry.PlayerId = MapDataCollection.PlayerId;
            cgRecordSundry.ChangeType = 2;
            cgRecordSundry.RecordSundry = (RecordSundryMacro)record.GetMacro();
            NetMessageCenter.Instance.AddMessage(cgRecordSundry);
        }
       
        AudioManager.Instance.PlayClip("sfx_Remove_finished", AudioManager.AudioType.sfx, false, false);
        GameObject fxPrefab = Resources.Load("Building/Fx/ClearDust") as GameObject;
        if (fxPrefab != null)
        {
            fxPrefab = UnityEngine.Object.Instantiate(fxPrefab) as GameObject;
            FxPool.Instance.AddFx(fxPrefab);
            if (fxPrefab != null)
            {
                // Must run before DismantleNotClearList, which nulls _buildingTile.
                fxPrefab.transform.position = _buildingTile.Root.transform.position;
            }
        }

        DismantleNotClearList();

		LocalDataMap map = ((LocalDataMap)RMS.Instance.GetRecord(RecordDataType.MapLocalData));
		// Every dismantle that gets this far adds one to the saved clean-obstacle count and
		// triggers its achievement check.
		map.achievementData.CleanObstacles++;
		AchievementManager.Instance.TriggerAchievement (TriggerType.CleanObstacles, map.achievementData.CleanObstacles, "Obstacles");	
		// The obstacle leaves the role's sundry list and the villager manager only here, after the
		// tile cleanup.
		_role.SundriesManager.RemoveSundry(this);
        VillagerManager.Instance.RemoveActor(this);
    }

    public void DismantleNotClearList()
    {
        if (_buildingTile == null)
        {
            return;
        }

	    // From now on OnPullDown skips the base handler, and Update has no case for this state.
	    _state = StateType.Destroyed;
		Level.Instance.gameScene.RemoveTileOnNavMesh(_buildingTile);
		Level.Instance.ProtectRangeTileMap.RemoveTileByOwner(this);
		_tileMap.RemoveTile(_buildingTile);
		// Nulling the tiles makes later Dismantle and DismantleNotClearList calls return at once.
		_buildingTile = null;
		_blockTile = null;
		_protectTile = null;

		_topHintManager.Clear();

        MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Dismantle));
        if (id >= 0)
            UidTool.Instance.GetUIDInfo(UidTool.UIDType.sundry).RemoveBuildingUid(id);
    }

    //Save and Load
    public void SaveToRecord(RecordSundry record)
    {
        record.uid = id;
        // Stored as a byte, so only the low 8 bits of the type are kept.
        record.SundryType = (byte)SundryType;
        record.Position_x = Position.x;
        record.Position_z = Position.z;
        record.RemoveNowTime = _removeNowTime;
        record.RemoveStartTime = _removeStartTime;
        record.RemoveEndTime = _removeEndTime;
    }

    public void LoadFromRecord(RecordSundry record)
    {
        id = record.uid;
        _removeNowTime = record.RemoveNowTime;
        _removeStartTime = record.RemoveStartTime;
        _removeEndTime = record.RemoveEndTime;
        // Left time comes from the saved end and the saved reading, not the current clock: end
        // 5000 and reading 4700 give 300. The next CheckRemove then measures against the live
        // clock.
        _removeLeftTime = (int)(_removeEndTime - _removeNowTime);
        // With time left, GotoState(Common) shows the bar and resumes in Remove without restarting
        // the timer.
        GotoState(StateType.Common);
    }

    protected override string BuildingResourcePath
    {
        get
        {
            return "Sundries/tkData/Sprite/";
        }
    }
    
    protected override string BuildingResourceName
    {
        get { 
            return ((ObstacleType)_sundryType).ToString();
        }
    }

    //----------------user logic------------------------
    private void UpdateWalkPolyList()
    {
        // Old polys are destroyed before the list is refilled, so repeated calls leave no stale
        // pieces.
        foreach (NavPoly poly in _canWalkPolyList)
        {
            poly.Destroy();
        }
        _canWalkPolyList.Clear();

        List<NavPoly> tmp = new List<NavPoly>();
        NavMesh.SeparationPolyByFlagPloy(_buildingTile.GetPoly(), _blockTile.GetPoly(), _canWalkPolyList, tmp);
        _lastPos = _buildingTile.GetPoly().Center;
    }
    /// <summary>
    /// Candidate indices into _canWalkPolyList for worker positions.
    /// </summary>
    private readonly int[] temp = { 3,4,5
                                 };
    public override Vector3 GetWorkerCanWalkPositonRandom()
    {
        // With four or fewer walkable polys the obstacle's own position is used.
        if (_canWalkPolyList.Count <= 4)
        {
            return Position;
        } 
        // The range cap keeps the index inside the list. With 5 polys the cap is min(3, 2) = 2, so
        // temp[0] or temp[1] picks poly 3 or 4. With 6 or more polys, any of polys 3 to 5 can be
        // picked.
        NavPoly aa = _canWalkPolyList[temp[Random.Range(0, Mathf.Min(temp.Length, _canWalkPolyList.Count - temp[0]))]];
        int rr = Random.Range(0, aa.Row);
        // A random row in the poly's last column.
        int cc = aa.Col - 1;
        NavCell cell = aa.FindCellByIdx(rr, cc);
        if (cell != null)
        {
            Vector3 center = cell.Center;
            return center;
        }
        return Position;
    }

    public override Vector3 GetCanWalkPositonRandom()
    {
        // Picks any walkable poly and any cell in it; with no polys the obstacle's position is
        // returned.
        if (_canWalkPolyList.Count == 0)
        {
            return Position;
        }
        NavPoly aa = _canWalkPolyList[Random.Range(0, _canWalkPolyList.Count)];
        int rr = Random.Range(0, aa.Row);
        int cc = Random.Range(0, aa.Col);
        NavCell cell = aa.FindCellByIdx(rr, cc);
        if (cell != null)
        {
            Vector3 center = cell.Center;
            return center;
        }
        return Position;
    }

    public override Vector3 GetDoorPositon()
    {
        if (_canWalkPolyList.Count <= 4)
        {
            return Position;
        } 
        // The door is a random row in the last column of poly 4, which needs at least five polys.
        NavPoly aa = _canWalkPolyList[4];
        int rr = Random.Range(0, aa.Row);
        int cc = aa.Col - 1;
        NavCell cell = aa.FindCellByIdx(rr, cc);
        if (cell != null)
        {
            Vector3 center = cell.Center;
            return center;
        }
        return Position;
    }

    //----------------override user logic-----------
    public override bool IsWorkerProcessing()
    {
        return _removeLeftTime > 0;
    }

    public override float WorkerProcessLeftTime
    {
        get
        {
            // Clamped so an overdue timer reports 0 rather than a negative value.
            return Mathf.Max(0, _removeLeftTime);
        }
    }

    public override bool WorkerSpeedProcess(float time, int cost)
    {
        return SpeedRemove(time, cost);
    }

    public bool SpeedRemove(float time, int costCrystals)
    {
        // Kept for DelOnSpeedRemove, the callback passed to CrystalCost. The crystal cost context
        // is filled in first, tagging the spend with the removeSundry cost type.
        _speededTime = time;
        ResourceManager.costCrystalsContex.costEventType = RecordMessageEncoder.CostCrystalsEventType.normal;
        ResourceManager.costCrystalsContex.normalCostType = RecordMessageEncoder.CostCrystalsType.removeSundry;
        return _role.ResourceManager.CrystalCost(costCrystals, DelOnSpeedRemove);
    }

    private void DelOnSpeedRemove()
    {
        // Example: end 1000, reading 900 and a 100-second speed-up give end 900 and 0 left. The
        // obstacle is then dismantled here instead of waiting for Update. The speed-up is cut to
        // whole seconds.
        _removeEndTime -= (int)_speededTime;
        _removeNowTime = TimerManager.GetSecondFromTodayDateTime();
        _removeLeftTime = (int)(_removeEndTime - _removeNowTime);
        if (_removeLeftTime <= 0)
        {
            _topHintManager.HideAll();
            // For the player's own obstacle in Normal mode, pending map changes are sent before
            // dismantling.
            if (Level.Instance.gameScene.GameMode == SceneBase.GameModeType.Normal && _role == Level.Instance.PlayerRole)
            {
                MapChangesetCollection.Instance().RefeshAndSendToServer();
            }
            Dismantle();
        }
    }

    public void StartRemove()
    {
        // 检查是否有空闲的工人
        if (WorkerManage.Instance.IsHaveLeisureWorker)
        {
            // The crystal cost context is set only when paying in crystals; other currencies go
            // straight to Cost.
            if (_costType == CostType.Crystal)
            {
                ResourceManager.costCrystalsContex.costEventType = RecordMessageEncoder.CostCrystalsEventType.normal;
                ResourceManager.costCrystalsContex.normalCostType = RecordMessageEncoder.CostCrystalsType.removeSundry;
            }
            _role.ResourceManager.Cost(_costType, (int)_removeCost, true, DelOnRemove);
        }
        else
        {
            // Without a free worker a popup opens; its callback pays the same way as the branch
            // above.
            WorkerManage.Instance.
                WorkerLackPopWindow(DelWorkerLackPopWindow);
        }
    }

    private void DelWorkerLackPopWindow()
    {
        if (_costType == CostType.Crystal)
        {
            ResourceManager.costCrystalsContex.costEventType = RecordMessageEncoder.CostCrystalsEventType.normal;
            ResourceManager.costCrystalsContex.normalCostType = RecordMessageEncoder.CostCrystalsType.removeSundry;
        }
        _role.ResourceManager.Cost(_costType, (int)_removeCost, true, DelOnRemove);
    }

    private void DelOnRemove()
    {
        GotoState(SundryBase.StateType.Remove);
    }

    /// <summary>
    /// Refunds the removal cost in the currency it was paid in.
    /// </summary>
    public void RemoveCancel()
    {
        // Gold and mana get the float cost, and crystals get the cost cut to an int. Any cost type
        // other than Gold or Crystal is refunded as mana.
        if (_costType == CostType.Gold)
        {
            _role.ResourceManager.AddGold(RemoveCost);
        }
        else if (_costType == CostType.Crystal)
        {
            _role.ResourceManager.AddCrystal((int)RemoveCost);
        }
        else
        {
            _role.ResourceManager.AddMana(RemoveCost);
        }
        // The left time must be zeroed before GotoState(Common); otherwise that state would switch
        // straight back to Remove.
        _removeEndTime = 0;
        _removeLeftTime = 0;

        GotoState(StateType.Common);

        MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.CancelUpgrating, this));

        HideRemoveProgressBar();
    }

    protected int RemoveTime
    {
        get
        {
            return CharacterDefineData.Instance.Manager.ObstacleDefinesData.GetPropertyByKeyName(
                (ObstacleType)_sundryType).RemoveTime;
        }
    }
    
    protected void ResetRemoveTime()
    {
        int timer = RemoveTime;
        _removeNowTime = TimerManager.GetSecondFromTodayDateTime();
        _removeStartTime = _removeNowTime;
        // Example: RemoveTime 60 at reading 3600 gives end 3660. The bar starts full, and
        // CheckRemove then sets 60 left.
        _removeEndTime = _removeNowTime + timer;
        ShowRemoveProgressBar();
        _removeProgressBar.FillData(string.Empty, null, timer, timer, ItemProgressBar.ProgressType.Time, ItemProgressBar.TextSuffixFormat.Current, true);
        CheckRemove();
    }

    private void CheckRemove()
    {
        long search = _removeNowTime;
        _removeNowTime = TimerManager.GetSecondFromTodayDateTime();

        // 时间倒流了
        if (_removeNowTime < _removeStartTime)
        {
            // If the clock reads below the start, the end moves by the same jump. Start 86390,
            // previous reading 86395, end 86450 and new reading 5 give end 60 and 55 left.
            _removeEndTime += (_removeNowTime - search);
        }

        _removeLeftTime = (int)(_removeEndTime - _removeNowTime);
    }

    private void GotoState(StateType st)
    {
        switch (st)
        {
            case StateType.Common:
            {
                // A countdown already in progress, as after LoadFromRecord, resumes in Remove with
                // its remaining time instead of restarting.
                if (_removeLeftTime > 0)
                {
                    ShowRemoveProgressBar();
                    _removeProgressBar.FillData(string.Empty, null, RemoveTime, _removeLeftTime, ItemProgressBar.ProgressType.Time, ItemProgressBar.TextSuffixFormat.Current, false);
                    st = StateType.Remove;
                }
                break;
            }
            case StateType.Remove:
            {
                // Entering Remove always restarts the full RemoveTime and sends the GUI an
                // Upgrating message.
                ResetRemoveTime();
                MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Upgrating, this));
                break;
            }
        }
        // Assigned last so the Common case can redirect to Remove.
        _state = st;
    }

    public override void Run()
    {
        base.Run ();
        Update();
    }
    protected virtual void Update()
    {
        switch (_state)
        {
            case StateType.Common:
            {
                break;
            }
            case StateType.Remove:
            {
                CheckRemove();
                // While time remains, every tick refreshes the bar and asks WorkerManage to send a
                // worker. Once the time reaches 0 the hints hide and the obstacle is dismantled.
                if (_removeLeftTime > 0)
                {
                    if (_removeProgressBar != null)
                    {
                        _removeProgressBar.FillData(string.Empty, null, RemoveTime, _removeLeftTime, ItemProgressBar.ProgressType.Time, ItemProgressBar.TextSuffixFormat.Current, false);
                    }

                    WorkerManage.Instance.SendWorker(this);
                }
                else
                {
                    _topHintManager.HideAll();
                    Dismantle();
                }
                break;
            }
        }
    }

    public override void OnPullDown(bool onlyRelease)
    {
        if (_state == StateType.Destroyed)
        {
            return;
        }
        base.OnPullDown(onlyRelease);
    }
}
