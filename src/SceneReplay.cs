/*
 * Plays back a recorded battle. Load creates a new defender and one new role that serves as both
 * attacker and player. Init builds a drop area wider than the nav mesh, clears defender buildings,
 * creates the Replay from the battle log's operations and sets _bStart and _bWait. Run waits for
 * the camera animation, then starts playback and steps it each frame until it stops, when the
 * replay view gets OnEnd. CreateBuildings rebuilds the defender base from records, and CanDropIn
 * decides where units may be dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AutoGenerate.Data;
using Navigation;
using Replays;
using Record;
using Message;


/// <summary>
/// 回放场景
/// </summary>
class SceneReplay : SceneBase
{
    public short battleId;
    bool _bDrag;
    bool _bHold;
    BuildingBase _selBuilding;
    Replay _replay;
    /// <summary>
    /// Area wider than the nav mesh. Drops outside the nav range but inside this area are pulled
    /// onto the nearest cell.
    /// </summary>
    NavPoly _dropCheckPoly;
    bool _bStart;
    bool _bWait;

    public SceneReplay()
    {
    }

    public override IEnumerator Load()
    {
        _bLoadComplete = false;
        Level.Instance.DefendRole = new Role();
        // One new role serves as both attacker and player, so BuildABuilding(record) places
        // buildings for the attacker.
        Level.Instance.AttackRole = Level.Instance.PlayerRole = new Role();
        yield return new WaitForSeconds(0.1f);
        _bLoadComplete = true;
    }

    public override void Init()
    {
        base.Init();
        _dropCheckPoly = new NavPoly();
        // Adds 4*CellScale to each axis count, truncated to int; for example, Row 40 and CellScale
        // 1 give 44 rows.
        _dropCheckPoly.InitWithStartPos(_navMesh.Center, (int)(_navMesh.Row + 4f * _navMesh.CellScale), (int)(_navMesh.Col + 4f * _navMesh.CellScale), _navMesh.CellSize);
        sceneMap.screenDrag.EnableDragCamera(true);
        _buildingTileMap = new TileMap();
        Level.Instance.DefendRole.RemoveAllBuilding();
        Level.Instance.AttackRole.buildingRun = false;
        _replay = new Replay(Level.Instance.AttackRole, Level.Instance.DefendRole);
        _replay.LoadReplayOpDatas(this, BattleLogManager.Instance.GetBattleOpInfo());
        _bStart = true;
        // _bWait holds playback back until the camera animation ends.
        _bWait = true;
    }

    /// <summary>
    /// 是否可以投放兵种
    /// </summary>
    /// <returns></returns>
    public override bool CanDropIn(Vector3 pos, out Vector3 dropPos, bool bExceptDestroy = false)
    {
        // Inside the nav range the position is returned unchanged, but the protect-range check
        // below still applies.
        dropPos = pos;
        if(!_navMesh.IsContainedInNavRange(pos))
        {
            if (!_dropCheckPoly.IsInPoly(pos))
                return false;
            NavCell navCell = _navMesh.GetNearestViewCellByPos(pos);
            if (navCell == null)
                return false;
            else
                dropPos = pos = navCell.NearestPoint(pos);
        }
        TileMap protectRangeTM = Level.Instance.ProtectRangeTileMap;
        // Positions covered by the protect-range tile map are refused; bExceptDestroy is passed to
        // that check.
        if (protectRangeTM.IsContained(pos, bExceptDestroy))
            return false;
        return true;
    }

    public void CreateBuildings(MsgDataList<Record.RecordBuildingInfo> buildingRecords, MsgDataList<Record.RecordResourceProducing> resourceProducings)
    {
        // A null list leaves the current defender buildings in place.
        if (buildingRecords == null)
            return;
        Level.Instance.DefendRole.RemoveAllBuilding();

        foreach (var buildingRecord in buildingRecords)
        {
            BuildABuilding(buildingRecord, Level.Instance.DefendRole, _buildingTileMap);
        }
        if (resourceProducings != null)
        {
            Level.Instance.DefendRole.ReadFuncRecord(resourceProducings);
        }
        // Separations queued for each building are processed once, after all buildings are placed.
        _navMesh.ProcessCurrentSeparationList(true);
        Level.Instance.DefendRole.buildingRun = true;
    }

    public override GameModeType GameMode
    {
        get
        {
            return GameModeType.Attack;
        }
    }

    public Replay Replay
    {
        get
        {
            return _replay;
        }
    }

    public override void Run(float dt)
    {
        base.Run(dt);

        if (!_bStart)
        {
            return;
        }
        if (_bWait)
        {
            // Play starts on the first frame the camera animation is over, and that same frame
            // also runs the replay.
            _bWait = Level.Instance.gameScene.sceneMap.screenDrag.IsPlayCameraAnim();
            if (!_bWait)
                _replay.Play();
            else
                return;
        }

        if (_replay != null)
        {
            // When playback ends, clearing _bStart stops later frames, so the replay view is told
            // only once.
            if (!_replay.IsPlay())
            {
                _bStart = false;
                ReplayViewInterface replayInterface = Level.Instance.interfaceView as ReplayViewInterface;
                replayInterface.OnEnd();
                return;
            }
            _replay.Run(dt);
        }
    }

    void DelBackHome(int idx)
    {
        Level.OnBackHome(false);
    }

    void DelReplay(int idx)
    {
        //回放放弃
        Level.OnReplay();
    }

    /// <summary>
    /// 根据存档创建建筑
    /// </summary>
    /// <param name="buildingRecord"></param>
    /// <returns></returns>
    public override BuildingBase BuildABuilding(Record.RecordBuildingInfo buildingRecord)
    {
        return BuildABuilding(buildingRecord, Level.Instance.PlayerRole, _buildingTileMap);
    }

    protected BuildingBase BuildABuilding(Record.RecordBuildingInfo buildingRecord, Role role, TileMap tileMap)
    {
        Vector3 pos = Vector3.zero;
        pos.x = buildingRecord.Position_x;
        pos.z = buildingRecord.Position_z;

        BuildingBase building = role.CreateBuilding(tileMap, buildingRecord.BuildingType, pos, false, true);
        // When CreateBuilding returns null, null is returned without touching the nav mesh.
        // Otherwise the footprint is only queued, and the caller processes the queue.
        if (building == null)
            return null;
        building.BuildImmediate(buildingRecord, false);
        if (tileMap != null)
            _navMesh.SeparationPolyByFlagPloy(building.GetBlockPoly());
        return building;
    }
}
