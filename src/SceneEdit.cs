/*
 * Edits the player's base: buildings and sundries are placed on a tile map checked against the nav
 * mesh, then picked, moved and dropped. A touch on a tile selects it, and each Run moves it after
 * the mouse in whole buildCellSize steps from _selLastPos. The next touch releases it, either
 * committing its footprint to the nav mesh or snapping it back. Control or Alt on a building opens
 * its property editor instead. With Left Shift, a click on empty ground builds the last type, and
 * a drag stacks copies edge to edge beside the selection along the side kept in _lastShiftDir.
 */
using System;
using UnityEngine;
using AutoGenerate.Type;
using Navigation;

/// <summary>
/// 编辑场景
/// </summary>
class SceneEdit : SceneBase
{
    /// <summary>
    /// Reference point for grid-snapped moves. Run and OnDragEvent advance it only by whole
    /// buildCellSize steps, so the leftover fraction of pointer movement carries into the next
    /// frame.
    /// </summary>
    Vector3 _selLastPos;
    Tile _curSelTile;
    /// <summary>
    /// Tile hit by the latest touch, or null when the touch missed the nav mesh or landed on no
    /// tile.
    /// </summary>
    Tile _curPicTile;
    /// <summary>
    /// Copy of the selected tile's poly taken at selection time, with flag 0 set. ReleaseTile
    /// separates it before the tile's new poly on a valid drop.
    /// </summary>
    NavPoly _curSelPoly;
    /// <summary>
    /// Position that ReleaseTile restores when the selected tile cannot be put down where it was
    /// moved.
    /// </summary>
    Vector3 _curSelTileOriginalPos;
    bool _bDrag;
    /// <summary>
    /// Type given to the last BuildABuilding(type) call, reused by Shift-click and Shift-drag. It
    /// stays -1 until such a call.
    /// </summary>
    int _lastBuildType = -1;

    /// <summary>
    /// Unit direction from the selected poly's center toward the side that Shift-drag stacks along.
    /// It is zero until the first stacking step.
    /// </summary>
    Vector3 _lastShiftDir = Vector3.zero;

    public SceneEdit()
    {
    }

    public TileMap TileMap
    {
        get
        {
            return _buildingTileMap;
        }
    }

    public override void Init()
    {
        base.Init();
        Level.Instance.PlayerRole.buildingRun = false;
        // A fresh tile map on each Init, so tiles from an earlier session are neither picked nor
        // tested against.
        _buildingTileMap = new TileMap();
        this.sceneMap.screenDrag.EnableDragCamera(true);
    }

    public override GameModeType GameMode
    {
        get
        {
            return GameModeType.Editor;
        }
    }

    //在鼠标拣到的格子对应的单元格上创建建筑
    public override BuildingBase BuildABuilding(int type)
    {
        _lastBuildType = type;

        // Uses the last picked ground position and pick cell to search for the nearest free field
        // that fits a square footprint of the building's size. Null is returned when none is
        // found.
        Vector3 pos = _pickPos;
        // Centering _selLastPos on this cell makes Run measure later mouse moves from the cell the
        // building starts on.
        NavCell navCell = _navMesh.GetNearestViewCellByPos(pos);
        if (navCell != null)
            _selLastPos = navCell.Center;
        NavCell curNavCell = _navMesh.GetPickCell();
        int buildingSize = BuildingFactory.GetBuildingSize(type);
        Vector3 outPos;
        if (_navMesh.GetNearestFreeBuildingFieldCenter(pos, curNavCell, buildingSize, buildingSize, out outPos, Level.Instance.gameScene.GetFlagByName("building")))
            return BuildABuildingUnsafe(type, outPos);
        return null;
    }

    public SundryBase BuildASundry(int type)
    {
        Vector3 pos = _pickPos;
        NavCell navCell = _navMesh.GetNearestViewCellByPos(pos);
        if (navCell != null)
            _selLastPos = navCell.Center;
        NavCell curNavCell = _navMesh.GetPickCell();
        // Footprint size comes from the sundry's obstacle definition rather than from the building
        // factory.
        int buildingSize = Level.Instance.PlayerRole.SundriesManager.GetObstacleDefines(type).ObstacleSize;
        Vector3 outPos;
        if (_navMesh.GetNearestFreeBuildingFieldCenter(pos, curNavCell, buildingSize, buildingSize, out outPos, Level.Instance.gameScene.GetFlagByName("building")))
        {
            // Unlike a building, the new sundry is not selected, so it does not start following
            // the pointer.
            var sundry = Level.Instance.PlayerRole.SundriesManager.CreateSundry(Level.Instance.PlayerRole, _buildingTileMap, outPos, type);
            sundry.CreateEditorBuildMenu();
            return sundry;
        }
        return null;
    }

    public override BuildingBase BuildABuilding(int type, Vector3 pos)
    {
        NavCell navCell = _navMesh.GetNearestViewCellByPos(pos);
        if (navCell != null)
            _selLastPos = navCell.Center;
        int buildingSize = BuildingFactory.GetBuildingSize(type);
        Vector3 outPos;
        // No pick cell is passed, so the free-field search starts only from the given position.
        if (_navMesh.GetNearestFreeBuildingFieldCenter(pos, null, buildingSize, buildingSize, out outPos, Level.Instance.gameScene.GetFlagByName("building")))
            return BuildABuildingUnsafe(type, outPos);
        return null;
    }

    /// <summary>
    /// 判断该位置是否允许建造
    /// </summary>
    /// <param name="type"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    bool CanBuild(int type, Vector3 pos)
    {
        // A position already covered by a tile is rejected before the nav mesh is asked.
        if (_buildingTileMap.IsContained(pos, false))
            return false;
        NavCell navCell = _navMesh.GetNearestViewCellByPos(pos);
        // This moves _selLastPos to the nearest cell center even when building is refused.
        if (navCell != null)
            _selLastPos = navCell.Center;
        int buildingSize = BuildingFactory.GetBuildingSize(type);
        return _navMesh.CanPutdown(pos, null, buildingSize, buildingSize, Level.Instance.gameScene.GetFlagByName("building"));
    }

    /// <summary>
    /// 在指定的位置上创建一个建筑
    /// </summary>
    /// <param name="type"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public override BuildingBase BuildABuildingUnsafe(int type, Vector3 pos)
    {
        // No space check happens here, so callers find a free position first. The record starts at
        // level 1 and is read into the building's own BuildingRecord.
        BuildingBase building = Level.Instance.PlayerRole.CreateBuilding(_buildingTileMap, type, pos, false, true);
        Record.RecordBuildingInfo buildingRecord = new Record.RecordBuildingInfo();
        buildingRecord.BuildingType = (byte)type;
        buildingRecord.Level = 1;
        building.BuildImmediate(buildingRecord, true);
        building.buildingRecord = new BuildingRecord();
        building.buildingRecord.ReadRecord(buildingRecord, null);
        // Selecting the new building releases any tile held before it, and makes Run drag the new
        // building with the mouse until the next touch releases it.
        SelectTile(building.Tile);
        return building;
    }

    /// <summary>
    /// 根据存档创建建筑
    /// </summary>
    /// <param name="buildingRecord"></param>
    /// <returns></returns>
    public override BuildingBase BuildABuilding(Record.RecordBuildingInfo buildingRecord)
    {
        Vector3 pos = Vector3.zero;
        pos.x = buildingRecord.Position_x;
        // Height stays zero; only x and z come from the record.
        pos.z = buildingRecord.Position_z;

        BuildingBase building = Level.Instance.PlayerRole.CreateBuilding(_buildingTileMap, buildingRecord.BuildingType, pos, false, true);
        building.BuildImmediate(buildingRecord, true);
        // Unlike BuildABuildingUnsafe, ReadRecord is not called, so the new BuildingRecord does
        // not take the saved values.
        building.buildingRecord = new BuildingRecord();
        PutingTileOnNavMesh(building.Tile);
        return building;
    }

    public override void Run(float dt)
    {
        base.Run(dt);

        // While a tile is held and Left Shift is up, the tile follows the mouse in whole cell
        // steps.
        if (_curSelTile != null && !Input.GetKey(KeyCode.LeftShift))
        {
            Vector3 curPos = this._selLastPos;
            Vector3 pos = ScreenDrag.GetPickPos(Input.mousePosition);
            Vector3 offsetMove = pos - curPos;
            // FloorToInt rounds toward negative infinity. With buildCellSize 2, an offset of 3.5
            // becomes 2 and an offset of -0.5 becomes -2.
            offsetMove.x = Mathf.FloorToInt(offsetMove.x / this.sceneMap.buildCellSize) * this.sceneMap.buildCellSize;
            offsetMove.z = Mathf.FloorToInt(offsetMove.z / this.sceneMap.buildCellSize) * this.sceneMap.buildCellSize;
            // Moves below one cell on both axes are ignored and keep accumulating against the
            // unchanged _selLastPos.
            if (Mathf.Abs(offsetMove.x) >= this.sceneMap.buildCellSize || Mathf.Abs(offsetMove.z) >= this.sceneMap.buildCellSize)
            {
                this._selLastPos = curPos + offsetMove;
                _curSelTile.OnMove(offsetMove);
            }
        }
    }

    void ReleaseTile()
    {
        if (_curSelTile == null)
            return;
        // On a valid drop, the old footprint copy and the new footprint are both queued and the
        // queue is processed at once. Otherwise the tile jumps back and the nav mesh is left as it
        // was.
        if (_curSelTile.CanPutDown())
        {
            if (_curSelPoly != null)
            {
                _navMesh.SeparationPolyByFlagPloy(_curSelPoly);
                _curSelPoly = null;
            }
            _curSelTile.Position = _curSelTile.Position;
            _navMesh.SeparationPolyByFlagPloy(_curSelTile.GetPoly());
            _navMesh.ProcessCurrentSeparationList(true);
        }
        else
        {
            _curSelTile.Position = _curSelTileOriginalPos;
        }

        // Buildings are pulled down with false, and a tile with any other owner with true.
        BuildingBase building = _curSelTile.Owner as BuildingBase;
        if (building != null)
        {
            building.OnPullDown(false);
        }
        else
        {
            _curSelTile.OnPullDown(true);
        }
        _curSelTile = null;
    }

    void SelectTile(Tile curPicTile)
    {
        if (curPicTile == null) return;
        // The previous selection is released first, so it is either committed or snapped back
        // before the new one starts.
        if (_curSelTile != null)
        {
            ReleaseTile();
        }
        _curSelTile = curPicTile;
        _curSelTileOriginalPos = _curSelTile.Position;
        _curSelTile.OnSelect();

        _curSelPoly = NavPoly.CreatePolyByPoly(_curSelTile.GetPoly());
        if (_curSelPoly != null)
        {
            _curSelPoly.SetFlag(0, true);
        }
    }

    protected override void OnTouchBeginEvent(Vector3 pos)
    {
        // Camera dragging stays off for the whole touch unless OnDragEvent turns it back on
        // without Shift.
        this.sceneMap.screenDrag.EnableDragCamera(false);

        _curPicTile = null;
        // Tiles are picked only where the touch hits the nav mesh.
        if (_navMesh.IsPickMesh(pos))
        {
            _curPicTile = _buildingTileMap.SelTile(pos);
        }

        EditorViewInterface editorInterface = UIManager.Instance.GetViewByType(typeof(EditorViewInterface)) as EditorViewInterface;
        if (_curPicTile != null)
        {
            // Control or Alt on a building opens the property editor, passing whether Alt is held,
            // and returns before the selection changes. On a tile with a non-building owner
            // nothing happens.
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftAlt))
            {
                BuildingBase building = _curPicTile.Owner as BuildingBase;
                if (building != null)
                {
                    editorInterface.OnEditBuildingProperty(building.buildingRecord, Input.GetKey(KeyCode.LeftAlt));
                }
                return;
            }
        }
        else
        {
            // Shift on empty ground builds the last type. The new building is selected and,
            // because a tile is now held, it is released again just below.
            if (Input.GetKey(KeyCode.LeftShift))
            {
                BuildABuilding(_lastBuildType, pos);
            }
        }
        editorInterface.OnHideEditBuildingProperty();

        // A touch while a tile is held only drops that tile; picking another tile needs a further
        // touch.
        if (_curSelTile != null)
        {
            ReleaseTile();
            return;
        }

        if (_curPicTile != null)
        {
            // The touch point becomes the move reference, so the tile does not jump on the next
            // Run.
            this._selLastPos = pos;
            SelectTile(_curPicTile);
        }
    }

    protected override void OnTouchHoldEvent(Vector3 pos)
    {
    }

    protected override void OnDragEvent(Vector3 pos)
    {
        // Shift-drag stacks buildings of the last type one tile width apart in the drag direction.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            Vector3 curPos = this._selLastPos;
            Vector3 desPos = pos;
            Vector3 offsetMove = desPos - curPos;
            offsetMove.x = Mathf.FloorToInt(offsetMove.x / this.sceneMap.buildCellSize) * this.sceneMap.buildCellSize;
            offsetMove.z = Mathf.FloorToInt(offsetMove.z / this.sceneMap.buildCellSize) * this.sceneMap.buildCellSize;
            if (Mathf.Abs(offsetMove.x) >= this.sceneMap.buildCellSize || Mathf.Abs(offsetMove.z) >= this.sceneMap.buildCellSize)
            {
                // Dragging over an existing tile adds nothing.
                if (_buildingTileMap.IsContained(pos, false))
                {
                    return;
                }
                Vector3 tarPos = pos;
                if (_curSelTile != null)//计算下一个建筑物靠近边缘的目标位置
                {
                    // Tile width in world units; for example, CellSize 1 and Col 4 give 4.
                    float curTileSize = _curSelTile.GetPoly().CellSize * _curSelTile.GetPoly().Col;
                    Vector3 newDir = offsetMove.normalized;
                    // A new side is chosen when there is none yet or when the drag turns away from
                    // it (a dot product of at most 0.2, about 78 degrees or more). In that case a
                    // drag shorter than 5 units is ignored.
                    if (_lastShiftDir.Equals(Vector3.zero) || Vector3.Dot(newDir, _lastShiftDir) <= 0.2f)
                    {
                        if (offsetMove.magnitude < 5f)
                        {
                            return;
                        }
                        newDir = tarPos - _curSelTile.GetPoly().Center;
                        newDir.y = 0;
                        newDir.Normalize();
                        // The direction is snapped to a side: a probe point one tile width from
                        // the center toward the pointer finds the crossed edge, and the direction
                        // to that edge's midpoint is kept.
                        Vector3 tPos = _curSelTile.GetPoly().Center + newDir * curTileSize;
                        Vector3 pointO, pointEnd;
                        _curSelTile.GetPoly().GetIntersectEdge(tPos, out pointO, out pointEnd);
                        Vector3 pointC = (pointO + pointEnd) * 0.5f;
                        newDir = pointC - _curSelTile.GetPoly().Center;
                        newDir.Normalize();
                        _lastShiftDir = newDir;
                    }
                    // The target lies one tile width from the selected tile's center, so
                    // neighbouring buildings meet edge to edge.
                    tarPos = _curSelTile.GetPoly().Center + _lastShiftDir * curTileSize;
                }
                if (CanBuild(_lastBuildType, tarPos))
                {
                    // The new building becomes the selection, so the next step stacks from it.
                    BuildABuilding(_lastBuildType, tarPos);
                }
                // The reference moves to the target even when nothing was built.
                this._selLastPos = tarPos;
            }
        }
        else
        {
            // Dragging without Shift gives camera dragging back.
            this.sceneMap.screenDrag.EnableDragCamera(true);
        }
    }

    protected override void OnTouchEndEvent(Vector3 pos)
    {
        
    }
}
