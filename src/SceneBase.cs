/*
 * Holds the base scene behaviour, which owns a navigation mesh built from a SceneMap grid and
 * turns screen input into picks on that mesh. Init builds the mesh from the map's rows, columns,
 * cell size and flag definitions, and points the map's drag callbacks at overridable touch
 * handlers. Run turns a touch or mouse press into a world point, picks the mesh there, then copies
 * the debug drawing toggles. Placing or removing a tile queues separation polygons, which
 * MeshUpdate processes step by step until complete; it then refreshes wall-linked buildings once,
 * if that was requested. Clean releases tiles and the mesh, after which the nav queries return
 * zero or false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Navigation;
using Replays;

class SceneBase : MonoBehaviour
{
    public SceneMap sceneMap;

    public enum GameModeType
    {
        Building,
        Attack,
        View,
        Event,
        Editor,
        /// <summary>
        /// The aliases share underlying values, so Main, Home and the other aliases compare equal
        /// to Building, and Battle equals Attack.
        /// </summary>
        Main = Building, Normal = Building, City = Building, Build = Building, Home = Building, Develope = Building,
        Battle = Attack,
    }
    public virtual GameModeType GameMode { get { return GameModeType.Building; } }

    /// <summary>
    /// The default accepts every position and hands it back unchanged as the drop position.
    /// </summary>
    public virtual bool CanDropIn(Vector3 pos, out Vector3 dropPos, bool bExceptDestroy = false) { dropPos = pos; return true; }

    #region base method

    private void Start()
    {
    }

    public virtual void Run(float dt)
    {
        // Returns before any picking when there is no mesh (before Init or after Clean) or the
        // main camera renders nothing; the debug toggles are then not copied either.
        if (_navMesh == null || Camera.mainCamera.cullingMask == 0) return;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                var touch = Input.GetTouch(0);
                // Only the first touch, and only on the frame it begins, triggers a pick, whereas
                // the mouse path below picks on every frame the left button is held.
                if (touch.phase == TouchPhase.Began)
                {
                    Vector3 screenMousePos = touch.position;              
                    // Gives the screen point a depth equal to the z distance from the camera to
                    // this object, so ScreenToWorldPoint lands at the object's depth.
                    screenMousePos.z = this.transform.position.z - Camera.mainCamera.transform.position.z;
                    screenMousePos = Camera.mainCamera.ScreenToWorldPoint(screenMousePos);
                    _pickPos = screenMousePos;
                    _navMesh.PickMesh(screenMousePos);
                }
            }
        }
        else
        {
            // pc
            if (Input.GetMouseButton(0))
            {
                Vector3 screenMousePos = Input.mousePosition;
                Ray ray = Camera.mainCamera.ScreenPointToRay(screenMousePos);
                // Intersects the mouse ray with the plane y = 0: with origin y 10 and direction y
                // -0.5, s is 20, and origin + direction * 20 has y 0.
                float s = -ray.origin.y / ray.direction.y;
                screenMousePos = ray.origin + ray.direction * s;
                _pickPos = screenMousePos;
                _navMesh.PickMesh(screenMousePos);
            }
        }

        NavGlobalConfigs.bDebugDrawPoly = drawPoly;
        NavGlobalConfigs.bDebugDrawNavEdge = drawEdge;
        NavGlobalConfigs.bDebugDrawLinker = drawLinker;
    }

    public void MeshUpdate()
    {
        if (_navMesh != null)
        {
            // Completeness is sampled before this call's processing step, so the wall-linked
            // refresh happens on a later call once processing has finished.
            bool tmpIsComplete = _navMesh.IsSeparationPolyComplete();

            if (bUpdateWallLinkedBuilding && tmpIsComplete)
            {
                // Cleared before the refresh so that each request triggers the refresh only once.
                bUpdateWallLinkedBuilding = false;
                if (Level.Instance.DefendRole != null)
                {
                    Level.Instance.DefendRole.UpdateWallLinkedBuilding();
                }
            }

            if (!tmpIsComplete)
            {
                _navMesh.ProcessCurrentSeparationList(false);
            }
        }
    }

    #endregion

    #region game base data

    /// <summary>
    /// Masks are bitwise ORs of named flags; without a mesh each lookup returns 0, so every mask is
    /// 0.
    /// </summary>
    public int JumpingFlag { get { return GetFlagByName("ground") | GetFlagByName("building") | GetFlagByName("wall"); } }
    public int WalkingFlag { get { return GetFlagByName("ground") | GetFlagByName("building"); } }
    public int BuildingFlag { get { return GetFlagByName("building") | GetFlagByName("wall") | GetFlagByName("block"); } }
    public int BlockFlag { get { return GetFlagByName("wall") | GetFlagByName("block"); } }

    #endregion

    #region sync cooperation methods

    public bool LoadComplete { get { return _bLoadComplete; } }

    public virtual IEnumerator Load()
    {
        // Marks the load complete before the 0.1 second wait elapses.
        _bLoadComplete = true;
        yield return new WaitForSeconds(0.1f);
    }

    public virtual void Init()
    {
        // With no map, no mesh is built and no input callbacks are hooked, so Run and the nav
        // queries stay inert.
        if(sceneMap == null)
            return;
        _navMesh = new NavMesh();
        _navMesh.Init(Vector3.zero, sceneMap.row, sceneMap.col, sceneMap.cellSize, sceneMap.flagDefines.ToArray(), BulidSizeScale);

        sceneMap.screenDrag.touchBeginCallBack = OnTouchBeginEvent;
        sceneMap.screenDrag.touchHoldCallBack = OnTouchHoldEvent;
        sceneMap.screenDrag.dragCallBack = OnDragEvent;
        sceneMap.screenDrag.touchEndCallBack = OnTouchEndEvent;
        sceneMap.screenDrag.selCellSize = sceneMap.cellSize;

        if (Application.isEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer)
        {
            GMCommands.instance.RegisterCommands();
            DebugCheatUi.init();
        }
    }

    /// <summary>
    /// Integer division: a build cell of 4 over a cell of 2 gives 2, while 3 over 2 truncates to 1.
    /// </summary>
    public int BulidSizeScale { get { return sceneMap.buildCellSize / sceneMap.cellSize; } }

    public virtual Replay replay { get { return null; } }

    public virtual void Clean()
    {
        if (_buildingTileMap != null)
        {
            _buildingTileMap.ClearTiles();
        }
        if (_navMesh != null)
        {
            _navMesh.Clean();
        }
        _navMesh = null;
    }

    public virtual void SaveRecord(bool ignoreEventRunCheck = false)
    {
        // NOTE - nothing to do with default game mode
    }

    public NavMesh GetNavMesh()
    {
        return _navMesh;
    }

    #endregion

    #region nav util methods

    public int GetFlagByName(string flagName)
    {
        return _navMesh == null ? 0 : _navMesh.GetFlagByName(flagName);
    }

    public bool InNavMeshRange(NavPoly poly)
    {
        return _navMesh != null && _navMesh.IsContainedInBuildingRange(poly);
    }

    public bool InNavMeshRange(Vector3 pos)
    {
        return _navMesh != null && _navMesh.IsContainedInNavRange(pos);
    }

    public virtual void RemoveTileOnNavMesh(Tile tile)
    {
        if(_navMesh == null)
            return;
        NavPoly poly = NavPoly.CreatePolyByPoly(tile.GetPoly());
        if(poly == null)
            return;
        // Flag 0 is set on the polygon built from the tile before separation, and the separation
        // list is left for MeshUpdate to process, unlike placement.
        poly.SetFlag(0, true);
        _navMesh.SeparationPolyByFlagPloy(poly);
    }

    public virtual void PutingTileOnNavMesh(Tile tile)
    {
        if(_navMesh == null)
            return;
        _navMesh.SeparationPolyByFlagPloy(tile.GetPoly());
        // Placement processes the separation list at once, passing true, instead of waiting for
        // MeshUpdate.
        _navMesh.ProcessCurrentSeparationList(true);
    }

    public void SetPickPos(Vector3 pos) { _pickPos = pos; }

    #endregion

    #region scene data
    // *** building 
    public virtual BuildingBase BuildABuilding(int type)
    {
        return null;
    }
    public virtual BuildingBase BuildABuilding(int type, Vector3 pos)
    {
        return null;
    }
    public virtual BuildingBase BuildABuildingUnsafe(int type, Vector3 pos)
    {
        return null;
    }
    public virtual BuildingBase BuildABuilding(Record.RecordBuildingInfo buildingRecord)
    {
        return null;
    }
    #endregion

    // event handler
    protected virtual void OnTouchBeginEvent(Vector3 pos)
    {
    }

    protected virtual void OnTouchHoldEvent(Vector3 pos)
    {
    }

    protected virtual void OnDragEvent(Vector3 pos)
    {
    }

    protected virtual void OnTouchEndEvent(Vector3 pos)
    {
    }
	
    // debug
    public bool drawPoly = true;
    public bool drawEdge = true;
    public bool drawLinker = true;

    protected TileMap _buildingTileMap;
    /// <summary>
    /// Null before Init and after Clean; every nav helper checks it first.
    /// </summary>
    protected NavMesh _navMesh;
    /// <summary>
    /// Last picked world point, written by Run or SetPickPos.
    /// </summary>
    protected Vector3 _pickPos;
    /// <summary>
    /// Set to request one UpdateWallLinkedBuilding call on the defending role after the mesh
    /// separation completes.
    /// </summary>
    public bool bUpdateWallLinkedBuilding = false;

    protected bool _bLoadComplete = false;
}
