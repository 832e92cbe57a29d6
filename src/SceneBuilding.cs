/*
 * Runs the player's own base scene: loading, rebuilding the map, and moving buildings by touch.
 * The Load coroutine may resend a battle report saved locally and then waits for server messages.
 * Init clears the player's buildings and rebuilds them from map records, then adds sundries, fixes
 * up the nav mesh, creates villagers and advances the loading bar. The touch handlers run as
 * begin, then hold or drag, then end. They share _curPicBuilding, _curSelBuilding, _bDrag and
 * _selLastPos with SelBuilding and ReleaseBuilding, which pick up, move, put down or snap back the
 * selected actor.
 */
using System.Collections;
using Record;
using Navigation;
using UnityEngine;
using Message;

class SceneBuilding : SceneBase
{
    /// <summary>
    /// Touch point that drag offsets are measured from. Touch begin and hold reset it, but a drag
    /// moves it only by whole cells, so any sub-cell remainder carries into the next drag event.
    /// </summary>
    private Vector3 _selLastPos;
    /// <summary>
    /// Actor that is currently selected. SelBuilding sets it; ReleaseBuilding clears it only on a
    /// full release (onlyRelease false) or when the actor has no tile.
    /// </summary>
    private ActorBase _curSelBuilding;
    /// <summary>
    /// Copy of the selected building's build poly with the DontWalk flag set. ReleaseBuilding hands
    /// it to the nav mesh together with the new polys after a move, and destroys it on a full
    /// release.
    /// </summary>
    private NavPoly _curSelPoly;
    /// <summary>
    /// Actor found under the finger at touch begin, cleared again at touch end; it is compared with
    /// _curSelBuilding to tell apart touching the selection and touching something else.
    /// </summary>
    private ActorBase _curPicBuilding;
    /// <summary>
    /// Set by any drag event in the current touch and cleared at touch begin and end.
    /// ReleaseBuilding reads it to keep a blocked building where it is while the finger is still
    /// dragging.
    /// </summary>
    private bool _bDrag;

    public override IEnumerator Load()
    {
        // A fresh Role is assigned as the attacker on each load.
        Level.Instance.AttackRole = new Role();

        // It stays false until the end of the method; only the connection-lost branch exits
        // without setting it back to true.
        _bLoadComplete = false;
        // When not logged in, or for new player data, or while an event is running, the coroutine
        // skips straight to completion without any network wait.
        if (PlayerNetStateManager.getInstance().IsLoginInSuccess)
        {
            BattleLogManager.Instance.Init();
            BattleLogManager.Instance.Clean();
            if (!RecordManager.IsNewPlayerData() && !EventManage.Instance.GetEventRun)
            {
                LocalDataMap localMap = (LocalDataMap)RMS.Instance.GetRecord(RecordDataType.MapLocalData);

                // A BattleId above zero means a battle from an earlier session is still stored
                // locally. The report is sent, both ids are set to -1 and saved so the next load
                // does not send it again, and then full player info is requested.
                if (localMap.lastBattleLogData.BattleId > 0)
                {
                    DebugLog.Log("localMap.lastBattleLogData.BattleId" + localMap.lastBattleLogData.BattleId);

                    BattleLogManager.Instance.SendReportBattle(localMap.GetLastBattleReport(), null, localMap.lastBattleLogData.PlayerId, localMap.lastBattleLogData.LastBattleDefenderId, localMap.lastBattleLogData.BattleId,false);
                    localMap.lastBattleLogData.BattleId = -1;
                    localMap.lastBattleLogData.LastBattleDefenderId = -1;
                    RMS.Instance.SaveRecord(RecordDataType.MapLocalData);

                    CgRequestAllInfo msgaa = (CgRequestAllInfo)MessageFactory.NewMessage((int)MsgTypeCg.RequestAllInfo);
                    msgaa.PlayerId = MapDataCollection.PlayerId;
                    NetMessageCenter.Instance.SendMessageImmediately(msgaa);
                }

                DebugLog.Log("localMap.lastBattleLogData.BattleId" + localMap.lastBattleLogData.BattleId);
                
                LoadManager.Instance.SetLoadingProcess(0.4f);

                // On a lost connection, CheckLoadComplete is stopped and a shutdown message box is
                // shown. The yield break leaves _bLoadComplete false.
                if (!NetMessageCenter.Instance.IsOK())
                {
                    DebugLog.LogError("should quit game or notice player here");

                    Level.Instance.StopCoroutine("CheckLoadComplete");

                    MessageBoxManager.Instance.OpenMessageBoxOkCancel(
                        Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_TITLE"),
                        Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_CONTENT"),
                        "OK",
                        string.Empty,
                        Level.ShutDownCallBack,
                        1,
                        MessageBoxManager.MessageBoxType.OkCancel);
                    yield break;
                }

                DebugLog.Log("recevied data from server");

                if (!RecordManager.Instance().IsInitDataPrepare)
                {
                    DebugLog.LogWarning("new player");
                }

                BattleLogManager.Instance.RequestBattleLogs();

                // Polls every 0.1 s until every message has arrived. If the connection drops while
                // waiting, the loop ends and loading is still marked complete.
                while (NetMessageCenter.Instance.IsOK() && !NetMessageCenter.Instance.IsAllMsgReceived())
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
        _bLoadComplete = true;
        PlayerNetStateManager.RecordTime();
    }

    /// <summary>
    /// Runs CheckPopupViews as a coroutine on this scene.
    /// </summary>
    public void StartCheckPopupViews()
    {
        StartCoroutine(CheckPopupViews());
    }

    /// <summary>
    /// Opens pending popups one after another, each waiting while its view is still active and
    /// checking every 0.5 s. Raid and equipment popups are skipped while an event runs; the login
    /// notice and special activity are always checked.
    /// </summary>
    public IEnumerator CheckPopupViews()
    {
        float checkIntervel = 0.5f;

        if (!EventManage.Instance.GetEventRun)
        {
            // The code waits on the raid view only when new battle logs exist.
            if (BattleLogManager.Instance.newBattleLogNum > 0)
            {
                ViewEnemyRaid raidView = UIManager.Instance.GetViewByType(typeof(ViewEnemyRaid)) as ViewEnemyRaid;
                while (raidView != null && raidView.gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(checkIntervel);
                }
            }

            InventoryManager InvetoryManager = Level.Instance.PlayerRole.InvetoryManager;

            // Attack equipment is handled before defence equipment. Each pass waits for the gamble
            // view to close and then asks the inventory to check the pending items again,
            // repeating while any of that type remain.
            while (InvetoryManager.HasPendingEquipmentByType(InventoryManager.InventorySourceType.Attack))
            {
                ViewGamble view = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
                while (view != null && view.gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(checkIntervel);
                }
                Level.Instance.PlayerRole.InvetoryManager.CheckPendingAttackEquipment();
            }

            while (InvetoryManager.HasPendingEquipmentByType(InventoryManager.InventorySourceType.Defence))
            {
                ViewGamble view = UIManager.Instance.GetViewByType(typeof(ViewGamble)) as ViewGamble;
                while (view != null && view.gameObject.activeSelf)
                {
                    yield return new WaitForSeconds(checkIntervel);
                }
                Level.Instance.PlayerRole.InvetoryManager.CheckPendingDefenseEquipment();
            }
        }

        if (NoticeDataManager.Instance.ContinuousLoginRecord != null &&
            NoticeDataManager.Instance.ContinuousLoginRecord.NeedPopup)
        {
            // NeedPopup is cleared before the view opens, so the notice appears only once.
            NoticeDataManager.Instance.ContinuousLoginRecord.NeedPopup = false;
            ViewNotice view = UIManager.Instance.GetViewByType(typeof(ViewNotice)) as ViewNotice;
            view.OpenView(false);
            while (view != null && view.gameObject.activeSelf)
            {
                yield return new WaitForSeconds(checkIntervel);
            }
        }

        // The special activity popup comes last and is not waited on.
        if (SpecialActivity.Instance.IsAvalible && SpecialActivity.Instance.AutoPopup)
        {
            ViewInterface view = UIManager.Instance.GetViewByType(typeof(ViewInterface)) as ViewInterface;
            if (view != null)
            {
                view.OnSpecialActivityClick(0);
            }
        }
    }

    /// <summary>
    /// Rebuilds the base from CurrentMapData and moves the loading bar from 0.6 to 0.9 along the
    /// way.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _buildingTileMap = new TileMap();
        _curSelBuilding = null;
        _curPicBuilding = null;

        // In this scene the player's role is also the defending role.
        Level.Instance.DefendRole = Level.Instance.PlayerRole;
        Level.Instance.PlayerRole.buildingRun = true;

        MsgDataList<RecordBuildingInfo> buildingRecords = RecordManager.Instance().CurrentMapData.buildingRecords;
        // Existing buildings are removed first, so running Init again does not duplicate them.
        Level.Instance.PlayerRole.RemoveAllBuilding();
        UtilityEx.StartCount();

        // With no building records, Init logs an error and returns early. It then skips the
        // loading-bar updates, sundry creation, the nav mesh separation pass and villager
        // creation.
        if (buildingRecords.Count > 0)
        {
            foreach (RecordBuildingInfo buildingRecord in buildingRecords)
            {
                BuildABuilding(buildingRecord);
            }
        }
        else
        {
            DebugLog.LogError("error ! not new player and now buildings! " + MapDataCollection.PlayerId + " , pgid: " +
                              LocalDataMap.recordAccount.Pgid);
            return;
        }

        UtilityEx.EndCount("CreateBuilding");
        LoadManager.Instance.SetLoadingProcess(0.6f);

        Level.Instance.PlayerRole.ReadFuncRecord(RecordManager.Instance().CurrentMapData);
        LoadManager.Instance.SetLoadingProcess(0.7f);

        Level.Instance.PlayerRole.StartBuildingWork();
        UtilityEx.StartCount();

        MsgDataList<RecordSundry> sundryRecords = RecordManager.Instance().CurrentMapData.sundryRecords;

        // The map local record is loaded before the barrier flag is checked and before the save in
        // the branch below.
        RMS.Instance.LoadRecord(RecordDataType.MapLocalData);

        // For new player data, or when the barrier was never created, 25 new sundries are
        // generated and the flag is saved. Otherwise the stored sundries are loaded and
        // MapDataCollection.CreateNewSundries more are added on top.
        if (RecordManager.IsNewPlayerData() || !StageLevelSaveData.Instance.GetCreatedBarrier)
        {
            Level.Instance.PlayerRole.SundriesManager.CreateNewSundry(25, Level.Instance.PlayerRole, _buildingTileMap);
            StageLevelSaveData.Instance.SetCreatedBarrier = true;
            RMS.Instance.SaveRecord(RecordDataType.MapLocalData);
        }
        else
        {
            if (sundryRecords.Count > 0)
            {
                Level.Instance.PlayerRole.SundriesManager.LoadSundry(Level.Instance.PlayerRole, _buildingTileMap,
                    sundryRecords);
            }

            Debug.Log("CreateNewSundries current:" + sundryRecords.Count + ", newAdd:" +
                      MapDataCollection.CreateNewSundries);

            Level.Instance.PlayerRole.SundriesManager.CreateNewSundry(MapDataCollection.CreateNewSundries,
                Level.Instance.PlayerRole, _buildingTileMap);
        }

        // The count is reset so the same new sundries are not added again on a later Init.
        MapDataCollection.CreateNewSundries = 0;

        UtilityEx.EndCount("Create sundries");
        UtilityEx.StartCount();
        // The polys queued by each BuildABuilding(record) call and by the sundry code are
        // processed once, after all of them are placed.
        _navMesh.ProcessCurrentSeparationList(true);

        UtilityEx.EndCount("ProcessCurrentSeparationList");
        LoadManager.Instance.SetLoadingProcess(0.8f);

        UtilityEx.StartCount();
        VillagerManager.Instance.CreateVillager(Level.Instance.PlayerRole);
        UtilityEx.EndCount("CreateVillager");
        LoadManager.Instance.SetLoadingProcess(0.9f);
        Level.Instance.ProtectRangeTileMap.ShowHideProtectTiles(false, new Color(1, 1, 1, 0.114f), new Color(1, 1, 1, 0.288f), 0, true);
    }

    /// <summary>
    /// Puts down any selected actor before the base class cleans up.
    /// </summary>
    public override void Clean()
    {
        _curPicBuilding = null;
        if (_curSelBuilding != null)
        {
            // ReleaseBuilding(true) keeps _curSelBuilding set, so it is cleared by hand on the
            // next line.
            ReleaseBuilding(true);
            _curSelBuilding = null;
        }
        _curSelPoly = null;
        base.Clean();
    }

    /// <summary>
    /// Places five starting buildings of types 1, 21, 4, 7 and 3 at fixed positions. Each record
    /// takes the current building uid and marks it as used, and gets level 1 with hit points from
    /// the level-1 property data. _bDrag stays true for the whole method.
    /// </summary>
    void CreateDefaultBuilding()
    {
        _bDrag = true;
        BuildingBase building;
        Vector3 pos;

        //Main
        pos = new Vector3(2, 0, 2);
        building = DefaultBuild(1, pos);

        // Only the main building's record gets its type and position. It also gets a producing
        // record filled with the gold and mana capacity of level 1.
        RecordBuildingInfo record = new RecordBuildingInfo();
        record.uid = UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).curBuildingUid;
        UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).UseBuildingUid(record.uid);
        record.BuildingType = 1;
        record.Position_x = pos.x;
        record.Position_z = pos.z;
        var building1 = building as BuildingMain;
        var mainData = building1.GetPropertyData(1);
        record.Level = 1;
        record.Hp = mainData.Hitpoints;
        RecordResourceProducing producing = new RecordResourceProducing();

        producing.Gold = mainData.GoldCapacity;

        producing.Energy = mainData.ManaCapacity;

        building.BuildImmediate(record,false);
        building.ReadFuncRecord(producing);
        // The build and block polys of each building go to the nav mesh right after it is built.
        // They are processed together at the end of the method.
        _navMesh.SeparationPolyByFlagPloy(building.GetBuildPoly());
        _navMesh.SeparationPolyByFlagPloy(building.GetBlockPoly());

        //workershack
        pos = new Vector3(-4, 0, -12);
        building = DefaultBuild(21, pos);

        record = new RecordBuildingInfo();
        record.uid = UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).curBuildingUid;
        UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).UseBuildingUid(record.uid);
        var building3 = building as BuildingWorkerShack;
        var workershackData = building3.GetPropertyData(1);
        record.Level = 1;
        record.Hp = workershackData.Hitpoints;
        building.BuildImmediate(record,false);

        _navMesh.SeparationPolyByFlagPloy(building.GetBuildPoly());
        _navMesh.SeparationPolyByFlagPloy(building.GetBlockPoly());

        //goldmine
        pos = new Vector3(18, 0, -2);
        building = DefaultBuild(4, pos);
        record = new RecordBuildingInfo();
        record.uid = UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).curBuildingUid;
        UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).UseBuildingUid(record.uid);
        var building4 = building as BuildingGoldMine;
        var goldMineData = building4.GetPropertyData(1);
        record.Level = 1;
        record.Hp = goldMineData.Hitpoints;
        building.BuildImmediate(record, false);

        _navMesh.SeparationPolyByFlagPloy(building.GetBuildPoly());
        _navMesh.SeparationPolyByFlagPloy(building.GetBlockPoly());

        pos = new Vector3(18, 0, 10);
        building = DefaultBuild(7, pos);
        record = new RecordBuildingInfo();
        record.uid = UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).curBuildingUid;
        UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).UseBuildingUid(record.uid);
        var building5 = building as BuildingManaStorage;
        var manastoragedate = building5.GetPropertyData(1);
        record.Level = 1;
        record.Hp = manastoragedate.Hitpoints;
        building.BuildImmediate(record, false);

        _navMesh.SeparationPolyByFlagPloy(building.GetBuildPoly());
        _navMesh.SeparationPolyByFlagPloy(building.GetBlockPoly());

        pos = new Vector3(-46, 0, 46);
        building = DefaultBuild(3, pos);
        record = new RecordBuildingInfo();
        record.uid = UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).curBuildingUid;
        UidTool.Instance.GetUIDInfo(UidTool.UIDType.building).UseBuildingUid(record.uid);
        var building6 = building as BuildingAllianceCenter;
        var alliancecenterdata = building6.GetPropertyData(1);
        record.Level = 1;
        record.Hp = alliancecenterdata.Hitpoints;
        building.BuildImmediate(record, false);

        _navMesh.SeparationPolyByFlagPloy(building.GetBuildPoly());
        _navMesh.SeparationPolyByFlagPloy(building.GetBlockPoly());

        Level.Instance.PlayerRole.InvetoryManager.CurrentSlot = 2;

        _navMesh.ProcessCurrentSeparationList(true);
        _bDrag = false;
    }

    /// <summary>
    /// In tutorial mode, unless ignoreEventRunCheck is set, only the uid record is saved and
    /// nothing is written to disk. Otherwise map data is refreshed, saved and flushed (when init
    /// data is ready), and then everything is written to disk.
    /// </summary>
    public override void SaveRecord(bool ignoreEventRunCheck = false)
    {
        if (EventManage.Instance.IsTutorial && !ignoreEventRunCheck)
        {
            RMS.Instance.SaveRecord(RecordDataType.Uid);
            return;
        }

        if (RecordManager.Instance().IsInitDataPrepare)
        {
            RecordManager.Instance().CurrentMapData.RefeshAll();
            RecordManager.Instance().CurrentMapData.SaveRms();
            MapChangesetCollection.Instance().Flush2();

            // The debug flag clears queued messages and asks the server to remove this player's
            // record data.
            if (MapDataCollection.debug_will_delete_rms)
            {
                NetMessageCenter.Instance.DebugDeleteAllMessage();

                CgRemoveRecordData msg = (CgRemoveRecordData)MessageFactory.NewMessage((int)MsgTypeCg.RemoveRecordData);
                msg.PlayerId = MapDataCollection.PlayerId;
                NetMessageCenter.Instance.AddMessage(msg);
            }
        }

        RMS.Instance.SaveToDisk();
    }

    /// <summary>
    /// Places a new building near the centre of the screen. The nearest free field is searched from
    /// the world point under the viewport centre. The camera's negated z is passed as the viewport
    /// depth.
    /// </summary>
    public override BuildingBase BuildABuilding(int type)
    {
        float cameraZ = -Camera.mainCamera.transform.position.z;
        Vector3 screenPos = Camera.mainCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, cameraZ));
        int size = BuildingFactory.GetBuildingSize(type);

        Vector3 pos;
        bool findPos = _navMesh.GetNearestFreeBuildingFieldCenter(screenPos, null, size, size, out pos,
            Level.Instance.gameScene.BuildingFlag);

        // The visible ground rectangle is rebuilt around the screen centre from the viewport
        // corners. For example, corners 20 units apart give halfWidth 10, so the view spans
        // screenPos.x from -10 to +10.
        Vector3 topLeft = Camera.mainCamera.ViewportToWorldPoint(new Vector3(0, 1, cameraZ));
        Vector3 topRight = Camera.mainCamera.ViewportToWorldPoint(new Vector3(1, 1, cameraZ));
        Vector3 bottomRight = Camera.mainCamera.ViewportToWorldPoint(new Vector3(1, 0, cameraZ));
        float halfWidth = Vector3.Distance(topRight, topLeft)*0.5f;
        float halfHeight = Vector3.Distance(topRight, bottomRight)*0.5f;

        topLeft = screenPos;
        topLeft.x -= halfWidth;
        topLeft.z += halfHeight;
        bottomRight = screenPos;
        bottomRight.x += halfWidth;
        bottomRight.z -= halfHeight;

        // The footprint of the found spot is worked out from size. For example, size 4 at
        // (10,0,10) covers x 8 to 12 and z 8 to 12.
        Vector3 topLeftAligned = pos;
        topLeftAligned.x += -size*0.5f;
        topLeftAligned.z += size*0.5f;
        Vector3 bottomRightAligned = pos;
        bottomRightAligned.x += size*0.5f;
        bottomRightAligned.z += -size*0.5f;

        //if is not located in screen top , pick screen center position
        if (topLeftAligned.x < topLeft.x || bottomRightAligned.x > bottomRight.x ||
            topLeftAligned.z > topLeft.z || bottomRightAligned.z < bottomRight.z)
        {
            pos = _navMesh.GetViewAlignedCenter(screenPos, size, size);
        }

        // The new building is selected as newly created, so no _curSelPoly is made for it.
        // TransNotCheck with a zero offset followed by CheckIntersect refreshes its placement
        // state.
        BuildingBase building = Level.Instance.PlayerRole.CreateBuilding(_buildingTileMap, type, pos, true,false);
        if (building != null)
        {
            SelBuilding(building, true);
            building.Tile.TransNotCheck(Vector3.zero, true);
            building.Tile.CheckIntersect();
        }

        return building;
    }

    /// <summary>
    /// Same as the screen-centre overload, but it searches from the given position and has no check
    /// against the visible area.
    /// </summary>
    public override BuildingBase BuildABuilding(int type, Vector3 pos)
    {
        int size = BuildingFactory.GetBuildingSize(type);

        Vector3 centerPos;
        bool findPos = _navMesh.GetNearestFreeBuildingFieldCenter(pos, null, size, size, out centerPos,
            Level.Instance.gameScene.BuildingFlag);

        BuildingBase building = Level.Instance.PlayerRole.CreateBuilding(_buildingTileMap, type, centerPos, true,false);
        if (building != null)
        {
            SelBuilding(building, true);
            building.Tile.TransNotCheck(Vector3.zero, true);
            building.Tile.CheckIntersect();
        }

        return building;
    }

    /// <summary>
    /// Creates the building at exactly pos, without searching for a free field or running the
    /// intersection check.
    /// </summary>
    public override BuildingBase BuildABuildingUnsafe(int type, Vector3 pos)
    {
        BuildingBase building = Level.Instance.PlayerRole.CreateBuilding(_buildingTileMap, type, pos, true,false);
        if (building != null)
        {
            SelBuilding(building, true);
        }

        return building;
    }

    /// <summary>
    /// Creates a building without selecting it or building it, so callers must call BuildImmediate
    /// themselves. CreateDefaultBuilding does this.
    /// </summary>
    public BuildingBase DefaultBuild(int type, Vector3 pos)
    {
        BuildingBase building = Level.Instance.PlayerRole.CreateBuilding(_buildingTileMap, type, pos, false,false);
        return building;
    }

    /// <summary>
    /// Rebuilds one building from a saved record with y set to zero, and returns null if creation
    /// fails. The nav mesh polys are queued here, but processing them is left to the caller; Init
    /// does it after its loop.
    /// </summary>
    public override BuildingBase BuildABuilding(RecordBuildingInfo buildingRecord)
    {
        Vector3 pos = Vector3.zero;
        pos.x = buildingRecord.Position_x;
        pos.z = buildingRecord.Position_z;

        BuildingBase building = Level.Instance.PlayerRole.CreateBuilding(_buildingTileMap, buildingRecord.BuildingType,
            pos, false,true);
        if (building == null)
        {
            return null;
        }

        building.BuildImmediate(buildingRecord,false);

        _navMesh.SeparationPolyByFlagPloy(building.GetBuildPoly());
        _navMesh.SeparationPolyByFlagPloy(building.GetBlockPoly());
        return building;
    }

    /// <summary>
    /// Building tiles are handled by RemoveBuilding; every other tile type goes to the base class.
    /// </summary>
    public override void RemoveTileOnNavMesh(Tile tile)
    {
        if (tile.tileType == TileType.Building)
        {
            ActorBase actor = tile.Owner as ActorBase;
            if (actor != null)
            {
                RemoveBuilding(actor);
            }
        }
        else
        {
            base.RemoveTileOnNavMesh(tile);
        }
    }

    public override void PutingTileOnNavMesh(Tile tile)
    {
        if (tile.tileType == TileType.Building)
        {
            BuildingBase building = tile.Owner as BuildingBase;
            if (building != null)
            {
                PutingBuilding(building);
            }
        }
        else
        {
            base.PutingTileOnNavMesh(tile);
        }
    }

    /// <summary>
    /// Clears the selection if the removed actor was selected. A DontWalk-flagged copy of its build
    /// poly is then handed to the nav mesh.
    /// </summary>
    void RemoveBuilding(ActorBase building)
    {
        if (_curSelBuilding == building)
        {
            _curSelBuilding = null;
        }

        if (building.GetBuildPoly() != null)
        {
            NavPoly poly = NavPoly.CreatePolyByPoly(building.GetBuildPoly());
            if (poly != null)
            {
                poly.SetFlag((int) PolyFlagType.DontWalk, true);
                _navMesh.SeparationPolyByFlagPloy(poly);
            }
        }
    }

    /// <summary>
    /// Fully releases any current selection first, then selects the building that was placed as an
    /// existing one.
    /// </summary>
    void PutingBuilding(BuildingBase building)
    {
        if (_curSelBuilding != null)
        {
            ReleaseBuilding(false);
        }
        SelBuilding(building, false);
    }

    /// <summary>
    /// Selection is refused while the current selection is a building that is neither created nor
    /// destroyed, so it stays in place until it is committed. Selecting the actor that is already
    /// selected releases it with onlyRelease true.
    /// </summary>
    void SelBuilding(ActorBase actor, bool bCreateNew = false)
    {
        QuestGotoHelp.HideArrow();
        if (_curSelBuilding != null)
        {
            var building = _curSelBuilding as BuildingBase;

            if (building != null)
            {
                if (!building.IsCreated() && !building.IsDestroyed())
                {
                    return;
                }
            }

            ReleaseBuilding(_curSelBuilding == actor);
        }
        _curSelBuilding = actor;

        if (_curSelBuilding == null)
        {
            return;
        }

        _curSelBuilding.OnSelect();
        var building1 = actor as BuildingBase;
        if (building1 != null && !bCreateNew)
        {
            // Only existing buildings get a DontWalk copy of their current footprint. Newly
            // created ones have no footprint on the nav mesh yet.
            _curSelPoly = NavPoly.CreatePolyByPoly(building1.GetBuildPoly());
            if (_curSelPoly != null)
            {
                _curSelPoly.SetFlag((int)PolyFlagType.DontWalk, true);
            }
        }
        // Camera dragging is turned off while a selection is held, so touch drags move the
        // building.
        sceneMap.screenDrag.EnableDragCamera(false);
    }

    /// <summary>
    /// Puts the selection down. With onlyRelease the actor stays selected after being placed;
    /// without it the selection and its poly are dropped. A building that is not yet created is
    /// always treated as onlyRelease.
    /// </summary>
    void ReleaseBuilding(bool onlyRelease = false)
    {
        if (_curSelBuilding == null)
        {
            return;
        }
        // If the actor has lost its tile, the selection and its poly are dropped without putting
        // anything down.
        if (_curSelBuilding.Tile == null)
        {
            _curSelBuilding = null;
            if (_curSelPoly != null)
            {
                _curSelPoly.Destroy();
            }
            _curSelPoly = null;
            return;
        }
        
        var building = _curSelBuilding as BuildingBase;
        if (building == null)
        {
            // Actors that are not buildings return to their saved original position when they
            // cannot be put down here.
            if (!_curSelBuilding.CanPutDown())
            {
                _curSelBuilding.Position = _curSelBuilding.curSelOriginalPos;
            }
        }
        else
        {
            if (!building.IsCreated())
            {
                onlyRelease = true;
            }

            if (building.CanPutDown())
            {
                // Nav mesh work and the path reset are needed only when an existing building
                // actually moved. The old footprint in _curSelPoly and the new polys are processed
                // together.
                if (building.IsCreated() && building.IsMoved())
                {
                    if (building.NeedReBuildNavMesh())
                    {
                        if (_curSelPoly != null)
                        {
                            _navMesh.SeparationPolyByFlagPloy(_curSelPoly);
                        }
                        _navMesh.SeparationPolyByFlagPloy(building.GetBuildPoly());
                        _navMesh.SeparationPolyByFlagPloy(building.GetBlockPoly());
                        _navMesh.ProcessCurrentSeparationList(true);
                    }

                    MsgCenter.GamePlayCenter.SendMsg(new MsgUnit(MsgUnitDefine.onResetPath));
                    

                    // When the building stays selected, the footprint copy follows it: one is
                    // created if missing, otherwise it is moved to the new position.
                    if (onlyRelease)
                    {
                        if (_curSelPoly == null)
                        {
                            _curSelPoly = NavPoly.CreatePolyByPoly(building.GetBuildPoly());
                            if (_curSelPoly != null)
                            {
                                _curSelPoly.SetFlag((int) PolyFlagType.DontWalk, true);
                            }
                        }
                        else
                        {
                            _curSelPoly.UpdatePos(building.Position);
                        }
                    }
                }

                // Saves the current position as the original, so a later invalid move snaps back
                // here.
                building.SaveCurSelOriginalPos(true);
            }
            else
            {
                // Because && binds tighter than ||, this is true when the touched actor is the
                // selection or when a drag is in progress. The blocked building then stays where
                // it is and the method returns before OnPullDown.
                if (_curPicBuilding != null && _curPicBuilding == _curSelBuilding || _bDrag)
                {
                    BuildingWall wall = _curSelBuilding as BuildingWall;
                    if (wall != null && wall.HasSelLineWalls())
                    {
                        MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.LineWallBlocking, _curSelBuilding));
                    }
                    return;
                }
                // On a full release, a blocked building snaps back to its last valid position.
                if (!onlyRelease)
                {
                    building.Position = building.curSelOriginalPos;
                }
            }
        }

        _curSelBuilding.OnPullDown(onlyRelease);

        // remove poly check, reset actor when sel/release
        // finish when poly is intersected else actor is at original pos
        if (!onlyRelease)
        {
            _curSelBuilding = null;
            if (_curSelPoly != null)
            {
                _curSelPoly.Destroy();
            }
            _curSelPoly = null;
        }
    }

    /// <summary>
    /// Works out which actor the touch starts on and whether the camera or the building should
    /// follow the drag.
    /// </summary>
    protected override void OnTouchBeginEvent(Vector3 pos)
    {
        if (_navMesh == null)
        {
            return;
        }
        _bDrag = false;
        _curPicBuilding = null;

        Tile tileUnderActor = null;

        // The selected building's own poly is tested first, so it wins over any tile that overlaps
        // it.
        if (_curSelBuilding != null && _curSelBuilding.Tile != null &&
            _curSelBuilding.GetBuildPoly().IsInPoly(pos))
        {
            tileUnderActor = _curSelBuilding.Tile;
        }

        if (tileUnderActor == null)
        {
            tileUnderActor = _buildingTileMap.SelTile(pos);
        }

        // For a selected building whose poly has Row 4 or less, a second IsInPoly test with
        // argument 4 runs when no tile was hit.
        if (tileUnderActor == null && _curSelBuilding != null && _curSelBuilding.GetBuildPoly() != null
            && _curSelBuilding.GetBuildPoly().Row <= 4
            && _curSelBuilding.GetBuildPoly().IsInPoly(pos, 4))
        {
            tileUnderActor = _curSelBuilding.Tile;
        }

        if (tileUnderActor != null)
        {
            _curPicBuilding = tileUnderActor.Owner as ActorBase;
        }

        if (_curPicBuilding != null)
        {
            BuildingBase building = _curPicBuilding as BuildingBase;
            // While a newly created building waits to be committed, that building is the only one
            // that can be picked.
            if (building != null && Level.Instance.PlayerRole.HasBuildingWaitingCommitCreate() &&
                building != Level.Instance.PlayerRole.CurCreateBuilding)
            {
                _curPicBuilding = null;
            }
        }


        // Touching the selected building turns off camera drag so the drag moves the building; any
        // other touch lets the camera pan.
        if (_curPicBuilding != null && _curSelBuilding == _curPicBuilding)
        {
            sceneMap.screenDrag.EnableDragCamera(false);
        }
        else
        {
            sceneMap.screenDrag.EnableDragCamera(true);
        }

        _selLastPos = pos;
    }

    /// <summary>
    /// A long press on an actor that is not selected selects it.
    /// </summary>
    protected override void OnTouchHoldEvent(Vector3 pos)
    {
        if (_navMesh == null)
        {
            return;
        }
        _selLastPos = pos;

        if (_curPicBuilding != null && _curPicBuilding != _curSelBuilding)
        {
            SelBuilding(_curPicBuilding, false);
        }
    }

    /// <summary>
    /// Moves the selected building only when the drag began on it. The offset is snapped down to
    /// whole cells. With cell size 2, an offset of 5.3 becomes 4 and -0.5 becomes -2, because
    /// flooring rounds negative values away from zero.
    /// </summary>
    protected override void OnDragEvent(Vector3 pos)
    {
        if (_navMesh == null)
        {
            return;
        }
        _bDrag = true;

        if (_curPicBuilding != null && _curPicBuilding == _curSelBuilding)
        {
            IActorMove actorMove = (_curPicBuilding as IActorMove);
            if (actorMove != null && actorMove.CanMove())
            {
                Vector3 lastPos = _selLastPos;
                Vector3 moveOffset = pos - lastPos;
                moveOffset.x = Mathf.FloorToInt(moveOffset.x/sceneMap.buildCellSize)*sceneMap.buildCellSize;
                moveOffset.z = Mathf.FloorToInt(moveOffset.z/sceneMap.buildCellSize)*sceneMap.buildCellSize;
                if (Mathf.Abs(moveOffset.x) >= sceneMap.buildCellSize ||
                    Mathf.Abs(moveOffset.z) >= sceneMap.buildCellSize)
                {
                    // Only the snapped part is added to _selLastPos, so the leftover fraction
                    // counts toward the next step.
                    _selLastPos = lastPos + moveOffset;
                    actorMove.OnMove(moveOffset);
                    AudioManager.Instance.PlayClip("sfx_move", AudioManager.AudioType.sfx, false, false);
                    MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Moving, actorMove));
                }
            }
        }
    }

    /// <summary>
    /// A tap without a drag selects the touched actor if it is not already selected; otherwise,
    /// including a tap on empty ground or on the selection itself, it fully releases. A drag that
    /// moved the selection puts it down but keeps it selected.
    /// </summary>
    protected override void OnTouchEndEvent(Vector3 pos)
    {
        if (_navMesh == null)
        {
            return;
        }

        if (!_bDrag)
        {
            if (_curPicBuilding != null && _curSelBuilding != _curPicBuilding)
            {
                SelBuilding(_curPicBuilding, false);
            }
            else
            {
                ReleaseBuilding(false);
            }
        }
        else
        {
            if (_curPicBuilding != null && _curSelBuilding == _curPicBuilding)
            {
                ReleaseBuilding(true);
            }
        }
        _curPicBuilding = null;
        _bDrag = false;
    }

    /// <summary>
    /// Runs the touch-end logic with the current pick and drag state. The position argument is not
    /// read there.
    /// </summary>
    public void ReleaseCurrentBuilding()
    {
        OnTouchEndEvent(Vector3.zero);
    }

    /// <summary>
    /// Pick and drag state are cleared first, so a blocked building snaps back to its original
    /// position instead of staying selected where it is.
    /// </summary>
    public void PutDownCurrentBuilding()
    {
        _curPicBuilding = null;
        _bDrag = false;
        ReleaseBuilding(false);
    }

    public ActorBase GetCurSelActor()
    {
        return _curSelBuilding;
    }

    public ActorBase GetCurPickActor()
    {
        return _curPicBuilding;
    }
}
