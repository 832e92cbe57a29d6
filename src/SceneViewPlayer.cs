/*
 * Shows a player's base, read from the battle log's PlayerDetails, for viewing only. Load creates
 * a new defender role and uses the local player as attacker. Init rebuilds the defender's
 * buildings, functional records and sundries on a fresh tile map and updates the nav mesh. It then
 * adds villagers, fills role properties and starts hero summons and building work. Touch events
 * tell a tap from a drag or a hold: only a tap selects the actor under it or clears the selection,
 * and a hold stops camera dragging. Saving does nothing here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Record;
using Navigation;
using AutoGenerate.Type;

/// <summary>
/// 玩家装扮场景
/// </summary>
class SceneViewPlayer : SceneBase
{
    bool _bDrag;
    bool _bHold;
    ActorBase _selBuilding;
    bool _bGameOver;

    public SceneViewPlayer()
    {
    }

    public override IEnumerator Load()
    {
        _bLoadComplete = false;
        BattleLogManager.Instance.Init();
        Level.Instance.DefendRole = new Role();
        // The attacker is the local player, and the viewed base belongs to a new defender role.
        Level.Instance.AttackRole = Level.Instance.PlayerRole;
        _bLoadComplete = true;
        yield return new WaitForSeconds(0.1f);
    }
    public override void Init()
    {
        base.Init();
        this.sceneMap.screenDrag.EnableDragCamera(true);
        _buildingTileMap = new TileMap();

        MsgDataList<RecordBuildingInfo> records = BattleLogManager.Instance.PlayerDetails.buildingRecords;
        if (records.Count > 0)
        {
            foreach (RecordBuildingInfo record in records)
            {
                BuildABuilding(record);
            }
        }
        Level.Instance.DefendRole.ReadFuncRecord(BattleLogManager.Instance.PlayerDetails);
        MsgDataList<RecordSundry> records3 = BattleLogManager.Instance.PlayerDetails.sundryRecords;
        if (records3.Count > 0)
        {
            Level.Instance.DefendRole.SundriesManager.LoadSundry(Level.Instance.DefendRole, _buildingTileMap, records3);
        }
        // Nav separations are processed again after sundries are loaded, covering anything queued
        // since the last building.
        this._navMesh.ProcessCurrentSeparationList(true);

        VillagerManager.Instance.CreateVillager(Level.Instance.DefendRole);

        Level.Instance.DefendRole.FillPropertyByRoleRecord(BattleLogManager.Instance.PlayerDetails.roleRecord);
        Level.Instance.DefendRole.GetHeroSummonManager().OnStartWork();
        Level.Instance.DefendRole.StartBuildingWork();
        Level.Instance.DefendRole.buildingRun = false;
    }

    public override GameModeType GameMode
    {
        get
        {
            return GameModeType.View;
        }
    }

    public override void Run(float dt)
    {
        base.Run(dt);
    }

    public override void SaveRecord(bool ignoreEventRunCheck = false)
    {
    }

    /// <summary>
    /// 根据存档创建建筑
    /// </summary>
    /// <param name="buildingRecord"></param>
    /// <returns></returns>
    public override BuildingBase BuildABuilding(RecordBuildingInfo buildingRecord)
    {
        return BuildABuilding(buildingRecord, Level.Instance.DefendRole, _buildingTileMap);
    }

    protected BuildingBase BuildABuilding(RecordBuildingInfo buildingRecord, Role role, TileMap tileMap)
    {
        Vector3 pos = Vector3.zero;
        pos.x = buildingRecord.Position_x;
        pos.z = buildingRecord.Position_z;

        BuildingBase building = role.CreateBuilding(tileMap, buildingRecord.BuildingType, pos, false, true);
        if (building == null)
            return null;
        building.BuildImmediate(buildingRecord, false);
        if (tileMap != null)
        {
            _navMesh.SeparationPolyByFlagPloy(building.GetBlockPoly());
            // Each building's footprint is processed at once, unlike SceneReplay, which processes
            // the queue once at the end.
            _navMesh.ProcessCurrentSeparationList(true);
        }
        return building;
    }

    protected override void OnTouchBeginEvent(Vector3 pos)
    {
        // Each touch starts out as a tap; later drag or hold events set the flags.
        _bDrag = false;
        _bHold = false;
        this.sceneMap.screenDrag.EnableDragCamera(true);
    }

    protected override void OnTouchHoldEvent(Vector3 pos)
    {
        _bHold = true;
        // Holding stops camera dragging until the next touch begins.
        this.sceneMap.screenDrag.EnableDragCamera(false);
    }

    protected override void OnDragEvent(Vector3 pos)
    {
        _bDrag = true;
    }

    protected override void OnTouchEndEvent(Vector3 pos)
    {
        // A touch that moved is not a tap, so the selection is kept.
        if (_bDrag)
        {
        }
        else
        {
            ActorBase actor = null;
            if (_navMesh.IsPickMesh(pos))
            {
                Tile curPicTile = _buildingTileMap.SelTile(pos);
                if (curPicTile != null)
                {
                    actor = curPicTile.Owner as ActorBase;
                }
                if (actor != null)
                {
                    BuildingBase building = actor as BuildingBase;
                    if (building != null)
                    {
                        // For a building, the tap must fall inside its block poly and not just on
                        // its tile; other actors are chosen by tile alone.
                        if (building.GetBlockPoly().IsInPoly(pos) == false)//不再建筑范围,就取消选中
                            actor = null;
                    }
                }
            }

            if (actor != null)
            {
                if (_selBuilding != null)
                {
                    // Tapping the selected actor again calls OnSelect without pulling it down; a
                    // different actor first pulls down the old one.
                    if ((object)_selBuilding != (object)actor)
                    {
                        _selBuilding.OnPullDown(false);
                        _selBuilding = null;
                    }
                }
                _selBuilding = actor;
                _selBuilding.OnSelect();
            }
            else if (_selBuilding != null)
            {
                // A tap on empty ground, or outside a building's block poly, clears the selection.
                _selBuilding.OnPullDown(false);
                _selBuilding = null;
            }
        }
    }
}
