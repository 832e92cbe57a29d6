/*
 * Implements a wall building that tracks which walls touch it on each side and picks its sprite
 * orientation from that. It also lets a whole straight run of connected walls be picked up, moved,
 * rotated and put down as one block, places a follow-up wall automatically after one is built, and
 * records nearby buildings that can be reached from the wall. Neighbour state lives in three
 * parallel lists that AddNeighbour and RemoveNeighbour keep in step on both walls, and each change
 * ends in UpdateWallType choosing the clip. A line move starts with SelLineWalls, which builds the
 * combined footprint polys. OnMove, the Position setter and RotLineWalls shift the run and rely on
 * those polys, and OnPullDown commits the run through PutLineWalls.
 */
using System.Collections.Generic;
using Navigation;
using Navigation.Agent;
using UnityEngine;
using AutoGenerate.Data;

class BuildingWall : BuildingBase
{
    /// <summary>
    /// The member name, leading underscore included, is appended straight into the clip name by
    /// PlayClip, so _Left at level 2 produces the state name followed by "_Left_2".
    /// </summary>
    public enum WallOrientation
    {
        _none = 0,
        _Left = 1,
        _Right = 2,
        _Both = 3,
        _LeftEnd = 4,
        _RightEnd = 5
    }

    /// <summary>
    /// Holds the orientation chosen by UpdateWallType; _none makes PlayClip leave out the
    /// orientation part of the clip name.
    /// </summary>
    private WallOrientation _wallOrientation = WallOrientation._none;
    /// <summary>
    /// Combined build footprint of the selected line of walls, rebuilt by ResetLinePoly and shifted
    /// by OnMove and the Position setter; it is null until SelLineWalls runs.
    /// </summary>
    private NavPoly _lineBuildPoly = null;
    /// <summary>
    /// Combined block footprint of the selected line; PutLineWalls passes it to the nav mesh
    /// separation when the line was moved.
    /// </summary>
    private NavPoly _lineBlockPoly = null;
    /// <summary>
    /// Copy of the line's build poly taken at selection time. It marks where the line stood before
    /// moving, and PutLineWalls destroys it once the line is put down.
    /// </summary>
    private NavPoly _curSelPoly = null;
    /// <summary>
    /// Set by the first OnMove or by RotLineWalls and cleared on a new selection or a rejected
    /// Position set; PutLineWalls reads it to decide whether neighbours are re-linked and the nav
    /// mesh re-separated.
    /// </summary>
    private bool _bChangeLine = false; //是否已改变整个position
    /// <summary>
    /// Starts with no orientation; neighbour links are made later, when Build, RefreshBuilding or a
    /// state change calls UpdateWallNeighbour.
    /// </summary>
    public BuildingWall(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize)
    {
        _wallOrientation = WallOrientation._none;
    }
    /// <summary>
    /// Builds the clip name from state, optional orientation and level; for example state Idle,
    /// orientation _Right and level 3 give "Idle_Right_3", while _none gives "Idle_3". Nothing
    /// plays when the wall has no animated sprite.
    /// </summary>
    public override void PlayClip()
    {
        if (animatedSprite == null)
            return;
        if (_wallOrientation != WallOrientation._none)
        {
            AnimationManager.Instance.Play(this ,_animationState.ToString() + _wallOrientation.ToString() + "_" + _level.ToString(), 1);
        }
        else
        {
            AnimationManager.Instance.Play(this ,_animationState.ToString() + "_" + _level.ToString(), 1);
        }
    }

    /// <summary>
    /// Orientation must be stored before PlayClip runs, because PlayClip reads _wallOrientation to
    /// build the clip name.
    /// </summary>
    public void PlayClip(BuidingAnimationState state, WallOrientation orient)
    {
        SetAnimationState(state);
        SetWallOrientation(orient);
        PlayClip();
    }

    public void SetWallOrientation(WallOrientation orient)
    {
        _wallOrientation = orient;
    }

    protected override string ActorShadowPathName
    {
        get { return "Plat/tkData/Sprite/WallShadow"; }
    }
    public override int UpgradeRequireMainLevel
    {
        // Looks up the row for the next level (BuildingLevel + 1), so the requirement shown is the
        // one for the coming upgrade.
        get { return CharacterDefineData.Instance.Manager.WallPropertyData.GetPropertyByKeyName(BuildingLevel + 1).MainBuildingLv; }
    }

    public override int LevelMax
    {
        // The maximum level is the number of rows in the wall property table.
        get { return CharacterDefineData.Instance.Manager.WallPropertyData.WallPropertyList.Count; }
    }

    protected override int GetHpMax
    {
        // Uses BuildingLevelNoneZero so that an unbuilt level still maps to a valid table row.
        get { return CharacterDefineData.Instance.Manager.WallPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Hitpoints; }
    }

    public override int UpgradingCostGold
    {
        get { return CharacterDefineData.Instance.Manager.WallPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingCostGold; }
    }

    public override int UpgradingCostMana
    {
        get { return 0; }
    }

    /// <summary>
    /// These scale, shadow and position offsets all return 0 for walls, unlike the base values
    /// other buildings supply.
    /// </summary>
    public override float ScaleX
    {
        get { return 0; }
    }

    public override float ScaleY
    {
        get { return 0; }
    }

    public override float ShadowScaleX
    {
        get { return 0; }
    }

    public override float ShadowScaleY
    {
        get { return 0;}
    }

    public override float ShadowPosX
    {
        get { return 0;}
    }

    public override float ShadowPosY
    {
        get { return 0;}
    }

    public override float ShadowPosZ
    {
        get { return 0; }
    }

    public override float PosX
    {
        get { return 0;}
    }

    public override float PosY
    {
        get { return 0;}
    }

    public override float PosZ
    {
        get { return 0;}
    }

    public override int UpgradingTime
    {
        get { return CharacterDefineData.Instance.Manager.WallPropertyData.GetPropertyByKeyName(BuildingLevel + 1).UpgradingTime; }
    }

    /// <summary>
    /// Reads the property row whose key is the given level; callers pass the level itself, not an
    /// index.
    /// </summary>
    public AutoGenerate.Data.WallProperty GetPropertyData(int level)
    {
        return CharacterDefineData.Instance.Manager.WallPropertyData.GetPropertyByKeyName(level);
    } 

    public override int EXP
    {
        get { return CharacterDefineData.Instance.Manager.WallPropertyData.GetPropertyByKeyName(BuildingLevelNoneZero).Exp; }
    }

    /// <summary>
    /// The same flag name is looked up in UpdateLinkedBuilding to get the wall nav flag.
    /// </summary>
    protected override string BlockFlagName
    {
        get { return "wall"; }
    }

    /// <summary>
    /// After the base refresh, neighbours are rebuilt from scratch so both this wall and the walls
    /// beside it pick the right orientation.
    /// </summary>
    public override void RefreshBuilding()
    {
        base.RefreshBuilding();
        UpdateWallNeighbour(true);
    }

    /// <summary>
    /// Once the base build reports the wall as created, a follow-up wall is queued next to it
    /// through CreateWaitingWall.
    /// </summary>
    public override void Build()
    {
        base.Build();
        if (IsCreated())
            CreateWaitingWall();
    }

    /// <summary>
    /// Each neighbour drops its link to this wall, and then all three parallel lists are cleared
    /// together so their indices stay aligned.
    /// </summary>
    public override void Dismantle()
    {
        base.Dismantle();
        for (int i = _neighbourWalls.Count - 1; i >= 0; --i )
        {
            _neighbourWalls[i].RemoveNeighbour(this);
        }
        _neighbourWalls.Clear();
        _neighbourTypes.Clear();
        _neighbourPolys.Clear();
    }

    public override void OnRelease()
    {
        base.OnRelease();
        UpdateWallNeighbour(true);
    }

    /// <summary>
    /// Moving and Puting rescan neighbours fully. Destroyed runs the non-reset update, so once
    /// IsDestroyed reports true the wall only detaches from its neighbours. It then hides the tile,
    /// asks the scene to recompute wall-linked buildings and broadcasts onDestroyWall.
    /// </summary>
    protected override void SelAnimtion(BuildingState st)
    {
        switch (st)
        {
            case BuildingState.Moving:
            case BuildingState.Puting:
                UpdateWallNeighbour(true);
                break;
            case BuildingState.Destroyed:
                UpdateWallNeighbour(false);
                _buildingTile.Root.gameObject.SetActiveRecursively(false);
                Level.Instance.gameScene.bUpdateWallLinkedBuilding = true;
                MsgCenter.GamePlayCenter.SendMsg(new MsgUnit(MsgUnitDefine.onDestroyWall));
                break;
        }
        base.SelAnimtion(st);
    }
    
    // ---------------neighbour control-----------------
    private readonly List<NavPoly.NeighbourType> _neighbourTypes = new List<NavPoly.NeighbourType>();
    private readonly List<BuildingWall> _neighbourWalls = new List<BuildingWall>();
    private readonly List<NavPoly> _neighbourPolys = new List<NavPoly>();
    public bool HasNeighbour()
    {
        return _neighbourWalls.Count > 0;
    }

    public int NeighbourNum
    {
        get { return _neighbourWalls.Count; }
    }

    public List<BuildingWall> NeighbourWalls
    {
        get { return _neighbourWalls; } 
    }

    /// <summary>
    /// Linear search that returns the first neighbour stored with that side type, or null when no
    /// neighbour is on that side.
    /// </summary>
    public BuildingWall GetNeighbourWall(NavPoly.NeighbourType neighbourType)
    {
        for (int i = 0; i < _neighbourTypes.Count; ++i)
        {
            if(_neighbourTypes[i] == neighbourType)
            {
                return NeighbourWalls[i];
            }
        }
        return null;
    }
    // ---------------neighbour control-----------------

    // -------------------------- line wall control ------------------------------------
    public override void OnMove(Vector3 trans)
    {
        if(_lineWalls.Count == 0)
        {
            base.OnMove(trans);
            return;
        }
        
        Tile.SetMoved();

        if (_lineWalls.Count > 0)
        {
            foreach (BuildingWall wall in _lineWalls)
            {
                wall._buildingTile.TransNotCheck(trans);
                wall._topHintManager.startPosition = wall.TopPosition;
                wall._topHintManager.RePosition();
            }

            var newCenter = _lineBuildPoly.Center + trans;
            _lineBuildPoly.UpdatePos(newCenter);
            _lineBlockPoly.UpdatePos(newCenter);
        }

        // On the first move after selection the combined grid is shown and the line is marked as
        // changed, which tells PutLineWalls to rebuild links on drop.
        if(!_bChangeLine)
        {
            _buildingTile.ShowGrid(true, _lineBuildPoly.Row, _lineBuildPoly.Col, _lineBuildPoly.Center);
            _bChangeLine = true;
        }

        // Called for its side effect of colouring the grid by whether the shifted line fits.
        CanPutDown();
    }

    public override Vector3 Position
    {
        get { return base.Position; }
        // If the line fits, the other walls follow this wall by the same delta and the combined
        // polys shift with it. If it does not fit, the other walls go back to their saved
        // positions, this wall takes the value, and the changed flag is cleared.
        set
        {
            if (CanPutDown())
            {
                var trans = value - base.Position;
                base.Position = value;

                if (_lineWalls.Count > 0)
                {
                    foreach (BuildingWall wall in _lineWalls)
                    {
                        if(wall == this)
                            continue;
                        wall._buildingTile.TransNotCheck(trans, false);
                    }
                    
                    // Same centre shift as in OnMove: the old combined centre plus the delta this
                    // wall just moved.
                    var newCenter = trans;
                    newCenter += _lineBuildPoly.Center;
                    _lineBuildPoly.UpdatePos(newCenter);
                    _lineBlockPoly.UpdatePos(newCenter);
                }
            }
            else
            {
                // Index i of _lineWallsOriginalPos was recorded for _lineWalls[i] in the same
                // loop, so the two lists can be read in parallel here.
                for(int i=0; i<_lineWalls.Count; ++i)
                {
                    if(_lineWalls[i] == this)
                        continue;
                    _lineWalls[i].Position = _lineWallsOriginalPos[i];
                }
                base.Position = value;
                _bChangeLine = false;
                // A non-reset update is enough here: it drops links to walls that are no longer
                // adjacent and refreshes types without scanning every wall.
                foreach (BuildingWall wall in _lineWalls)
                {
                    wall.UpdateWallNeighbour(false);
                }
            }
        }
    }

    /// <summary>
    /// The walls picked up as one straight line, with this wall always first, and beside it each
    /// wall's position at selection time for restoring a rejected move.
    /// </summary>
    private readonly List<BuildingWall> _lineWalls = new List<BuildingWall>();
    private readonly List<Vector3> _lineWallsOriginalPos = new List<Vector3>();
    public void SelLineWalls()
    {
        SelLineWalls(_lineWalls);
    }

    /// <summary>
    /// Rotates each other wall 90 degrees about the vertical axis around this wall's position and
    /// snaps x and z to whole numbers. For example, with the centre at (10,0,10), a wall at
    /// (12,0,10) has dir (2,0,0), which rotates to (0,0,-2), so it lands at (10,0,8) and gets an
    /// offset of (-2,0,-2).
    /// </summary>
    public void RotLineWalls()
    {
        if(_lineWalls.Count == 0)
            return;
        Vector3 center = Position;
        foreach (BuildingWall wall in _lineWalls)
        {
            if(wall == this)
            {
                // This wall is the pivot, so it gets a zero offset instead of a rotation.
                wall._buildingTile.TransNotCheck(Vector3.zero);
                continue;
            }
            Vector3 pos = wall.Position;
            Vector3 dir = pos - center;
            
            Quaternion quatRot = Quaternion.AngleAxis(90, Vector3.up);
            pos = quatRot * dir + center;
            pos.x = Mathf.RoundToInt(pos.x);
            pos.z = Mathf.RoundToInt(pos.z);
            Vector3 offset = pos - wall.Position;
            wall._buildingTile.TransNotCheck(offset);
        }
        Tile.SetMoved();
        // The bounding polys must be rebuilt after rotation, because a horizontal run becomes
        // vertical and the old rectangle no longer covers it.
        ResetLinePoly();
        foreach (BuildingWall wall in _lineWalls)
        {
            wall.UpdateWallNeighbour(false);
        }
        _bChangeLine = true;
        _buildingTile.ShowGrid(true, _lineBuildPoly.Row, _lineBuildPoly.Col, _lineBuildPoly.Center);
        CanPutDown();
    }

    public bool HasSelLineWalls()
    {
        return _lineWalls.Count > 0;
    }

    /// <summary>
    /// A line can be selected only when at least one neighbour exists, since SelLineWalls collects
    /// nothing from a wall with no neighbours.
    /// </summary>
    public bool CanSelLienWalls()
    {
        return HasNeighbour(); 
    }

    /// <summary>
    /// With a line selected, the combined build poly is tested against every map tile except the
    /// line's own tiles. Any overlap, or a poly outside the nav mesh range, blocks placement; the
    /// grid is coloured and the opposite of the block flag is returned.
    /// </summary>
    public override bool CanPutDown()
    {
        if(_lineWalls.Count > 0)
        {
            bool isIntersect = false;

            foreach (Tile tile in _tileMap.tileList)
            {
                bool isSelfTile = false;
                foreach (BuildingWall wall in _lineWalls)
                {
                    if (tile == wall.Tile)
                    {
                        isSelfTile = true;
                        break;
                    }
                }
                if (isSelfTile)
                    continue;

                if (tile.GetPoly().IsIntersectPoly(_lineBuildPoly))
                {
                    isIntersect = true;
                    break;
                }
            }

            if (!isIntersect)
            {
                isIntersect = !Level.Instance.gameScene.InNavMeshRange(_lineBuildPoly);
            }

            _buildingTile.SetGridIntersect(isIntersect);
            
            return !isIntersect;
        }

        return base.CanPutDown(); 
    }

    /// <summary>
    /// The line walls are committed before the base drop handles this wall, which also empties
    /// _lineWalls for later calls.
    /// </summary>
    public override void OnPullDown(bool onlyRelease)
    {
        if(_lineWalls.Count > 0)
        {
            PutLineWalls();
        }

        base.OnPullDown(onlyRelease);
    }

    /// <summary>
    /// While a line is selected, callers get the combined rectangle instead of this wall's own
    /// block tile.
    /// </summary>
    public override NavPoly GetBlockPoly()
    {
        if(_lineWalls.Count > 0)
        {
            return _lineBlockPoly;
        }

        return _blockTile.GetPoly(); 
    }

    /// <summary>
    /// Returns null when no building tile exists; with a line selected it returns the combined
    /// rectangle.
    /// </summary>
    public override NavPoly GetBuildPoly()
    {
        if (_buildingTile == null)
            return null;

        if (_lineWalls.Count > 0)
        {
            return _lineBuildPoly;
        }

        return _buildingTile.GetPoly();
    }

    /// <summary>
    /// While a line is selected the nav mesh is not rebuilt per wall, because PutLineWalls
    /// separates the line's polys itself.
    /// </summary>
    public override bool NeedReBuildNavMesh()
    {
        return _lineWalls.Count <= 0;
    }

    /// <summary>
    /// For each neighbour side, counts this wall plus the chain that continues on that side plus
    /// the chain on the opposite side, and keeps the side with the largest count (the first side
    /// wins a tie). For example, with walls L2 L1 this R1, the Left side counts 1 + 2 + 1 = 4, and
    /// the list becomes this, L1, L2, R1.
    /// </summary>
    private void SelLineWalls(List<BuildingWall> lineWalls)
    {
        _bChangeLine = false;
        lineWalls.Clear();
        NavPoly.NeighbourType ntHorizontal = NavPoly.NeighbourType.Empty;
        NavPoly.NeighbourType nthHorizontalSym = NavPoly.NeighbourType.Empty;
        // Starting at -1 makes the first non-Empty side always replace the initial best.
        int count = -1;
        NavPoly.NeighbourType firstNeighbour = NavPoly.NeighbourType.Empty;
        for (int i = 0; i < _neighbourTypes.Count; ++i)
        {
            var neiType = _neighbourTypes[i];
            if (neiType == NavPoly.NeighbourType.Empty)
                continue;
            // Skips a side already counted as the opposite of the current best run, and the first
            // side seen.
            if (neiType == nthHorizontalSym || neiType == firstNeighbour)
                continue;

            if (firstNeighbour == NavPoly.NeighbourType.Empty)
                firstNeighbour = neiType;

            //Left Right Top Bottom
            NavPoly.NeighbourType symType = NavPoly.NeighbourType.Empty;
            NavPoly.NeighbourType posType = NavPoly.NeighbourType.Empty;
            switch (neiType)
            {
                case NavPoly.NeighbourType.Left:
                    posType = NavPoly.NeighbourType.Right;
                    break;
                case NavPoly.NeighbourType.Right:
                    posType = NavPoly.NeighbourType.Left;
                    break;
                case NavPoly.NeighbourType.Top:
                    posType = NavPoly.NeighbourType.Bottom;
                    break;
                case NavPoly.NeighbourType.Bottom:
                    posType = NavPoly.NeighbourType.Top;
                    break;
            }
            symType = NavPoly.NeighbourType.Empty;
            // The opposite side is only used when this wall actually has a neighbour there;
            // otherwise the run is one-sided.
            if (posType != NavPoly.NeighbourType.Empty)
            {
                for (int j = 0; j < _neighbourTypes.Count; ++j)
                {
                    if (_neighbourTypes[j] == posType)
                    {
                        symType = posType;
                        break;
                    }
                }
            }

            int tCount = 1;
            BuildingWall wall = GetNeighbourWall(neiType);
            // Each wall is asked for its neighbour on the same side, so the walk follows a
            // straight chain until a wall has nothing further that way.
            while (wall != null)
            {
                tCount += 1;
                wall = wall.GetNeighbourWall(neiType);
            }
            wall = GetNeighbourWall(symType);
            while (wall != null)
            {
                tCount += 1;
                wall = wall.GetNeighbourWall(symType);
            }
            if (count < 0 || count < tCount)
            {
                count = tCount;
                ntHorizontal = neiType;
                nthHorizontalSym = symType;
            }
        }

        // count stays -1 when every stored type is Empty or there are no neighbours, leaving the
        // list empty.
        if (count > 0)
        {
            lineWalls.Add(this);
            if (ntHorizontal != NavPoly.NeighbourType.Empty)
            {
                BuildingWall neighbour = GetNeighbourWall(ntHorizontal);
                while (neighbour != null)
                {
                    lineWalls.Add(neighbour);
                    neighbour = neighbour.GetNeighbourWall(ntHorizontal);
                }
            }
            if(nthHorizontalSym != NavPoly.NeighbourType.Empty)
            {
                BuildingWall symNeighbour = GetNeighbourWall(nthHorizontalSym);
                while (symNeighbour != null)
                {
                    lineWalls.Add(symNeighbour);
                    symNeighbour = symNeighbour.GetNeighbourWall(nthHorizontalSym);
                }
            }
        }
        _lineWallsOriginalPos.Clear();
        // Each selected wall enters its selected state, and its current position is saved at the
        // matching index for rollback.
        foreach (BuildingWall wall in _lineWalls)
        {
            wall.SelByLine();
            _lineWallsOriginalPos.Add(wall.Position);
        }

        if (_lineWalls.Count > 0)
        {
            ResetLinePoly();
            // The copy keeps the pre-move footprint for the nav mesh separation when the line is
            // put down. The grid is prepared but hidden until the first move or rotation.
            _curSelPoly = NavPoly.CreatePolyByPoly(_lineBuildPoly);
            if (_curSelPoly != null)
                _curSelPoly.SetFlag(0, true);
            _buildingTile.ShowGrid(false, _lineBuildPoly.Row, _lineBuildPoly.Col, _lineBuildPoly.Center);
        }
    }

    /// <summary>
    /// Rebuilds both combined polys as bounding rectangles over the line. TopLeft carries the
    /// smallest x and largest z, and BottomRight the largest x and smallest z. For example, own
    /// (0,_,2)-(2,_,0) merged with (2,_,2)-(4,_,0) gives (0,_,2)-(4,_,0).
    /// </summary>
    private void ResetLinePoly()
    {
        if(_lineWalls.Count > 0)
        {
            if(_lineBuildPoly != null)
                _lineBuildPoly.Destroy();
            _lineBuildPoly = null;

            if(_lineBlockPoly != null)
                _lineBlockPoly.Destroy();
            _lineBlockPoly = null;

            // This wall's tile poly is read directly and this wall is skipped in the loop, because
            // its own GetBuildPoly would return the combined poly that was just set to null.
            Vector3 minP = _buildingTile.GetPoly().TopLeft;
            Vector3 maxP = _buildingTile.GetPoly().BottomRight;

            foreach (BuildingWall wall in _lineWalls)
            {
                if(wall == this)
                    continue;

                NavPoly poly = wall.GetBuildPoly();
                if (minP.x > poly.TopLeft.x)
                    minP.x = poly.TopLeft.x;
                if (minP.z < poly.TopLeft.z)
                    minP.z = poly.TopLeft.z;
                if (maxP.x < poly.BottomRight.x)
                    maxP.x = poly.BottomRight.x;
                if (maxP.z > poly.BottomRight.z)
                    maxP.z = poly.BottomRight.z;
            }

            // The combined rectangle keeps this wall's cell size and flag.
            _lineBuildPoly = NavPoly.CreatePolyByRange(minP, maxP, _buildingTile.GetPoly().CellSize, _buildingTile.GetPoly().Flag);

            minP = _blockTile.GetPoly().TopLeft;
            maxP = _blockTile.GetPoly().BottomRight;

            foreach (BuildingWall wall in _lineWalls)
            {
                if (wall == this)
                    continue;

                NavPoly poly = wall.GetBlockPoly();
                if (minP.x > poly.TopLeft.x)
                    minP.x = poly.TopLeft.x;
                if (minP.z < poly.TopLeft.z)
                    minP.z = poly.TopLeft.z;
                if (maxP.x < poly.BottomRight.x)
                    maxP.x = poly.BottomRight.x;
                if (maxP.z > poly.BottomRight.z)
                    maxP.z = poly.BottomRight.z;
            }

            _lineBlockPoly = NavPoly.CreatePolyByRange(minP, maxP, _blockTile.GetPoly().CellSize, _blockTile.GetPoly().Flag);
        }
    }
    /// <summary>
    /// Puts one wall of the line into the selected state, saves its position, relinks its
    /// neighbours and starts it flashing.
    /// </summary>
    private void SelByLine()
    {
        _isSelected = true;
        SaveCurSelOriginalPos(true);
        _buildingTile.OnSelect();
        UpdateWallNeighbour(true);
        SetFlash(true, 1.5f, true);
    }
    /// <summary>
    /// Drops one wall of the line; neighbour links are rebuilt only if the line was actually moved
    /// or rotated.
    /// </summary>
    private void PutByLine(bool bChange)
    {
        _isSelected = false;
        SaveCurSelOriginalPos(true);
        _buildingTile.OnPullDown(false);
        if(bChange)
            UpdateWallNeighbour(true);
        SetFlash(false, 1.5f, false);
    }
    /// <summary>
    /// Drops every line wall except this one, which the base OnPullDown handles. If the line
    /// changed, the nav mesh is separated by the old and the new footprints and then processed. The
    /// saved poly is destroyed and the list is emptied.
    /// </summary>
    private void PutLineWalls()
    {
        foreach (BuildingWall wall in _lineWalls)
        {
            if(wall == this)
                continue;
            wall.PutByLine(_bChangeLine);
        }

        if(_curSelPoly != null)
        {
            if (_bChangeLine)
            {
                Level.Instance.gameScene.GetNavMesh().SeparationPolyByFlagPloy(_curSelPoly);
                Level.Instance.gameScene.GetNavMesh().SeparationPolyByFlagPloy(_lineBlockPoly);
                Level.Instance.gameScene.GetNavMesh().ProcessCurrentSeparationList(true);
            }

            _curSelPoly.Destroy();
            _curSelPoly = null;
        }

        _lineWalls.Clear();
    }

    public bool HasNeighbourWall(NavPoly.NeighbourType neighbourType)
    {
        for(int i=0; i<_neighbourTypes.Count; ++i)
        {
            if(_neighbourTypes[i] == neighbourType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A wall with at most one neighbour is already an end and returns itself with usedCount 0;
    /// with no neighbour on the given side it returns null. Otherwise it walks that side for up to
    /// findCount steps (200 when findCount is 0 or less) and returns the first wall with exactly
    /// one neighbour. For example, a chain this, R1 (2 neighbours), R2 (1 neighbour) returns R2
    /// with usedCount 2.
    /// </summary>
    public BuildingWall FindLineEnd(NavPoly.NeighbourType neighbourType, out int usedCount, int findCount = -1)
    {
        usedCount = 0;
        if(NeighbourNum <= 1)
        {
            return this;
        }
        BuildingWall wall = GetNeighbourWall(neighbourType);
        if(wall == null)
        {
            return null;
        }
        int count = findCount;
        if(count <= 0)
            count = 200;
        for (; wall != null && count > 0; wall = wall.GetNeighbourWall(neighbourType))
        {
            count--;
            usedCount++;
            if (wall.NeighbourNum == 1)
                return wall;
        }
        // Reached when the step limit runs out or the chain stops at a wall that has more than one
        // neighbour, such as a corner.
        return null;
    }

    /// <summary>
    /// Tries every stored neighbour side and keeps the end reached in the fewest steps, with the
    /// earlier side winning a tie. With no neighbours the loop never runs and it returns null.
    /// </summary>
    public BuildingWall FindNearestLineEnd(int findCount = -1)
    {
        int minCount = -1;
        BuildingWall minWall = null;
        for(int i=0; i<_neighbourTypes.Count; ++i)
        {
            int usedCount;
            BuildingWall ws = FindLineEnd(_neighbourTypes[i], out usedCount, findCount);
            if(ws != null)
            {
                if(minCount < 0 || minCount > usedCount)
                {
                    minWall = ws;
                    minCount = usedCount;
                }
            }
        }

        return minWall;
    }

    /// <summary>
    /// True when the wall sits inside a straight run, meaning it has neighbours on two opposite
    /// sides.
    /// </summary>
    public bool HasParallelNeighbourEdge()
    {
        if(HasNeighbourWall(NavPoly.NeighbourType.Top) 
            && HasNeighbourWall(NavPoly.NeighbourType.Bottom))
            return true;
        if(HasNeighbourWall(NavPoly.NeighbourType.Left) 
            && HasNeighbourWall(NavPoly.NeighbourType.Right))
            return true;
        return false;
    }

    /// <summary>
    /// True when the wall also has a neighbour on the side opposite t.
    /// </summary>
    public bool HasParallelNeighbour(NavPoly.NeighbourType t)
    {
        if (t == NavPoly.NeighbourType.Left && HasNeighbourWall(NavPoly.NeighbourType.Right)
            || t == NavPoly.NeighbourType.Right && HasNeighbourWall(NavPoly.NeighbourType.Left)
            || t == NavPoly.NeighbourType.Top && HasNeighbourWall(NavPoly.NeighbourType.Bottom)
            || t == NavPoly.NeighbourType.Bottom && HasNeighbourWall(NavPoly.NeighbourType.Top))
            return true;
        return false;
    }

    /// <summary>
    /// Among the sides of the block poly that have no neighbouring wall, picks an edge near pos by
    /// distance along the axis that side faces, checking Top, Left, Bottom, Right in that order. p1
    /// and p2 start at pos and are replaced by the corners of the chosen edge.
    /// </summary>
    public bool GetNearestNoNeighbourEdge(Vector3 pos, out Vector3 p1, out Vector3 p2)
    {
        NavPoly poly = GetBlockPoly();
        p1 = pos;
        p2 = pos;
        float minDist = -1;

        if(!HasNeighbourWall(NavPoly.NeighbourType.Top))
        {
            minDist = Mathf.Abs(pos.z - poly.TopLeft.z);
            p1 = poly.TopLeft;
            p2 = poly.TopRight;
        }

        if (!HasNeighbourWall(NavPoly.NeighbourType.Left))
        {
            
            float tDist = Mathf.Abs(pos.x - poly.TopLeft.x);
            if (minDist < 0 || minDist > tDist)
            {
                minDist = tDist;
                p1 = poly.TopLeft;
                p2 = poly.BottomLeft;
            }
        }

        if (!HasNeighbourWall(NavPoly.NeighbourType.Bottom))
        {
            
            float tDist = Mathf.Abs(pos.z - poly.BottomLeft.z);
            if (minDist < 0 || minDist > tDist)
            {
                minDist = tDist;
                p1 = poly.BottomLeft;
                p2 = poly.BottomRight;
            }
        }

        if (!HasNeighbourWall(NavPoly.NeighbourType.Right))
        {

            float tDist = Mathf.Abs(pos.x - poly.TopRight.x);
            if (minDist < 0 || minDist > tDist)
            {
                p1 = poly.TopRight;
                p2 = poly.BottomRight;
            }
        }

        return minDist >= 0;
    }

    // -------------------------- line wall control ------------------------------------

    private void UpdateWallNeighbour(bool needReset = false)
    {
        // A destroyed wall detaches from each neighbour and empties its own lists instead of
        // measuring adjacency.
        if (IsDestroyed())
        {
            for (int i = _neighbourWalls.Count - 1; i >= 0; --i)
            {
                _neighbourWalls[i].RemoveNeighbour(this);
                _neighbourWalls.RemoveAt(i);
                _neighbourTypes.RemoveAt(i);
                _neighbourPolys.RemoveAt(i);
            }
            return;
        }

        var poly = Tile.GetPoly();
        // Walking backwards means RemoveAt never shifts an index that has not been visited yet.
        for (int i = _neighbourWalls.Count - 1; i >= 0; --i)
        {
            BuildingWall wall = _neighbourWalls[i];
            if (_neighbourWalls[i].IsDestroyed())
            {
                _neighbourWalls.RemoveAt(i);
                _neighbourTypes.RemoveAt(i);
                _neighbourPolys.RemoveAt(i);
                continue;
            }
            var wPoly = wall.Tile.GetPoly();
            var neType = poly.IsNeighbour(wPoly);
            if (neType == NavPoly.NeighbourType.Empty)
            {
                wall.RemoveNeighbour(this);
                _neighbourWalls.RemoveAt(i);
                _neighbourTypes.RemoveAt(i);
                _neighbourPolys.RemoveAt(i);
            }
            else if (neType != _neighbourTypes[i])
            {
                wall.AddNeighbour(this);
                _neighbourTypes[i] = neType;
            }
        }

        // A reset discards what the loop just did and rescans every wall of the role; without a
        // reset only the orientation clip is refreshed.
        if (needReset)
        {
            InitWallNeighbour();
        }
        else
        {
            UpdateWallType();
        }
    }

    /// <summary>
    /// The side type is measured from this wall's poly. An existing entry only has its type
    /// updated, while a new wall is appended to all three lists. No reverse link is made here:
    /// callers record their own side.
    /// </summary>
    private void AddNeighbour(BuildingWall wall)
    {
        var poly = Tile.GetPoly();
        var wPoly = wall.Tile.GetPoly();
        var neType = poly.IsNeighbour(wPoly);
        bool bAdd = false;
        for (int i = _neighbourWalls.Count - 1; i >= 0; --i)
        {
            if (wall == _neighbourWalls[i])
            {
                bAdd = true;
                _neighbourTypes[i] = neType;
            }
        }

        if (!bAdd)
        {
            _neighbourTypes.Add(neType);
            _neighbourWalls.Add(wall);
            _neighbourPolys.Add(wPoly);
        }

        UpdateWallType();
    }

    /// <summary>
    /// Removes every entry for that wall, in case it was listed more than once, and then refreshes
    /// the clip.
    /// </summary>
    private void RemoveNeighbour(BuildingWall wall)
    {
        for (int i = _neighbourWalls.Count - 1; i >= 0; --i)
        {
            if (_neighbourWalls[i] == wall)
            {
                _neighbourWalls.RemoveAt(i);
                _neighbourTypes.RemoveAt(i);
                _neighbourPolys.RemoveAt(i);
            }
        }
        UpdateWallType();
    }

    /// <summary>
    /// Full rescan of the role's walls, costing one adjacency test per wall. Walls that are this
    /// one, destroyed or without a tile are skipped, and each adjacent wall is linked in both
    /// directions.
    /// </summary>
    private void InitWallNeighbour()
    {
        _neighbourWalls.Clear();
        _neighbourTypes.Clear();
        _neighbourPolys.Clear();

        List<BuildingWall> allWalls = _role.wallList;

        var poly = Tile.GetPoly();
        foreach (BuildingWall wall in allWalls)
        {
            if (wall == this || wall.IsDestroyed() || wall.Tile == null)
                continue;
            var tPoly = wall.Tile.GetPoly();
            var neType = poly.IsNeighbour(tPoly);
            if (neType != NavPoly.NeighbourType.Empty)
            {
                wall.AddNeighbour(this);
                _neighbourTypes.Add(neType);
                _neighbourWalls.Add(wall);
                _neighbourPolys.Add(tPoly);
            }
        }
        UpdateWallType();
    }

    /// <summary>
    /// ORs one bit per neighbour side into a mask (the &amp; 31 keeps the shift in range) and maps
    /// it to an orientation. Bottom with Right gives _Both. Bottom alone or with Left gives
    /// _LeftEnd, and Bottom with Top gives _Left. Right alone or with Top gives _RightEnd, and
    /// Right with Left gives _Right. Any other mix gives _none.
    /// </summary>
    private void UpdateWallType()
    {
        if (_tileMap == null)
            return;
        if (_neighbourTypes.Count == 0)
        {
            PlayClip(BuidingAnimationState.Idle, WallOrientation._none);
        }
        else
        {
            int oneBit = 0;
            foreach (NavPoly.NeighbourType nei in _neighbourTypes)
            {
                oneBit |= 1 << ((int)nei & 31);
            }
            if ((oneBit & 1 << (int)NavPoly.NeighbourType.Bottom) > 0 && (oneBit & 1 << (int)NavPoly.NeighbourType.Right) > 0)
            {
                PlayClip(BuidingAnimationState.Idle, WallOrientation._Both);
            }
            else if ((oneBit & 1 << (int)NavPoly.NeighbourType.Bottom) > 0)
            {
                if ((oneBit & 1 << (int)NavPoly.NeighbourType.Left) > 0 || NeighbourNum == 1)
                    PlayClip(BuidingAnimationState.Idle, WallOrientation._LeftEnd);
                else
                    PlayClip(BuidingAnimationState.Idle, WallOrientation._Left);
            }
            else if ((oneBit & 1 << (int)NavPoly.NeighbourType.Right) > 0)
            {
                if ((oneBit & 1 << (int)NavPoly.NeighbourType.Top) > 0 || NeighbourNum == 1)
                    PlayClip(BuidingAnimationState.Idle, WallOrientation._RightEnd);
                else
                    PlayClip(BuidingAnimationState.Idle, WallOrientation._Right);
            }
            else
            {
                PlayClip(BuidingAnimationState.Idle, WallOrientation._none);
            }
        }
    }

    /// <summary>
    /// Looks for a free spot one footprint away on a side with no neighbour and builds the next
    /// wall of the same type there. With one neighbour it starts from the opposite side, continuing
    /// the line, with two or more it starts at Top, and with none at Right.
    /// </summary>
    private void CreateWaitingWall()
    {
        NavPoly curPoly = Tile.GetPoly();

        UpdateWallNeighbour(true);
        Vector3 newPos = curPoly.Center;
        bool bCreated = false;
        Navigation.NavMesh nav = Level.Instance.gameScene.GetNavMesh();
        // Width along x is CellSize * Row and depth along z is CellSize * Col, matching how
        // GetContinuePosByNeighbour applies w and h.
        float cardCol = curPoly.CellSize * curPoly.Row;
        float cardRow = curPoly.CellSize * curPoly.Col;

        int lastIndex = -1;
        for (int i = 0; i < _neighbourTypes.Count; ++i)
        {
            // Starting from -1 (all bits set), each occupied side clears its bit, so set bits mark
            // free sides.
            lastIndex &= ~(1 << (int)_neighbourTypes[i]);
        }

        int startIndex = (int)NavPoly.NeighbourType.Right;
        if (_neighbourTypes.Count > 0)
        {
            if (_neighbourTypes.Count == 1)
            {
                switch (_neighbourTypes[0])
                {
                    case NavPoly.NeighbourType.Left: startIndex = (int) NavPoly.NeighbourType.Right;break;
                    case NavPoly.NeighbourType.Right: startIndex = (int) NavPoly.NeighbourType.Left;break;
                    case NavPoly.NeighbourType.Top: startIndex = (int) NavPoly.NeighbourType.Bottom;break;
                    case NavPoly.NeighbourType.Bottom: startIndex = (int) NavPoly.NeighbourType.Top;break;
                }
            }
            else
            {
                startIndex = (int)NavPoly.NeighbourType.Top;
            }
        }

        int index = startIndex;
        // Cycles the side index from startIndex, wrapping from Max back to 1, and stops at the
        // first valid free field or after one full loop.
        while(!bCreated)
        {
            if ((lastIndex & 1 << index) > 0)
            {
                newPos = GetContinuePosByNeighbour(curPoly, (NavPoly.NeighbourType) index, cardRow, cardCol);
                bCreated = nav.IsValidBuildingField(newPos, curPoly.Row, curPoly.Col, Level.Instance.gameScene.BuildingFlag);
            }
            index++;
            if (index >= (int) NavPoly.NeighbourType.Max)
                index = 1;
            if (index == startIndex)
                break;
        }

        // When no valid field was found, the normal build path gets the last position tried, or
        // this wall's centre if no side was tried.
        if (bCreated)
            Level.Instance.gameScene.BuildABuildingUnsafe(BuildingType, newPos);
        else
            Level.Instance.gameScene.BuildABuilding(BuildingType, newPos);
    }

    /// <summary>
    /// Offsets the poly centre by w along x for Left and Right and by h along z for Top (+z) and
    /// Bottom (-z); any other type returns Vector3.zero.
    /// </summary>
    private Vector3 GetContinuePosByNeighbour(NavPoly np, NavPoly.NeighbourType nt, float w, float h)
    {
        Vector3 newPos = Vector3.zero;
        switch (nt)
        {
            case NavPoly.NeighbourType.Left:
                newPos = np.Center + new Vector3(-w, 0, 0);
                break;
            case NavPoly.NeighbourType.Right:
                newPos = np.Center + new Vector3(w, 0, 0);
                break;
            case NavPoly.NeighbourType.Top:
                newPos = np.Center + new Vector3(0, 0, h);
                break;
            case NavPoly.NeighbourType.Bottom:
                newPos = np.Center + new Vector3(0, 0, -h);
                break;
        }
        return newPos;
    }

    //-------------------linked building
    public class LinkedInfo
    {
        public BuildingBase building;
        public Vector3 pt;
        public float distSqr;
        public LinkedInfo(BuildingBase building, Vector3 pt, float distSqr)
        {
            this.building = building;
            this.pt = pt;
            this.distSqr = distSqr;
        }
    }
    private readonly List<LinkedInfo> _linkedInfoList = new List<LinkedInfo>();
    /// <summary>
    /// Rebuilt from empty on each call, and only for walls with one or two neighbours that do not
    /// form a straight pair. Buildings of the same type, destroyed ones, ones without a block size
    /// and level-0 buildings of type 3 are skipped.
    /// </summary>
    public void UpdateLinkedBuilding(NavAgent navAgent)
    {
        _linkedInfoList.Clear();
        if (_neighbourWalls.Count == 0 || _neighbourWalls.Count > 2)
            return;

        // 墙如果是一条直线，就不管它
        if (_neighbourWalls.Count == 2 &&
            (_neighbourTypes[0] == NavPoly.NeighbourType.Left && _neighbourTypes[1] == NavPoly.NeighbourType.Right
            || _neighbourTypes[0] == NavPoly.NeighbourType.Right && _neighbourTypes[1] == NavPoly.NeighbourType.Left
            || _neighbourTypes[0] == NavPoly.NeighbourType.Top && _neighbourTypes[1] == NavPoly.NeighbourType.Bottom
            || _neighbourTypes[0] == NavPoly.NeighbourType.Bottom && _neighbourTypes[1] == NavPoly.NeighbourType.Top
            ))
            return;

        List<BuildingBase> buildList = _role.BuildingList;
        int bFlag = Level.Instance.gameScene.GetFlagByName("wall");
        int wFlag = Level.Instance.gameScene.WalkingFlag;
        for (int i = buildList.Count - 1; i >= 0; --i)
        {
            BuildingBase buliding = buildList[i];
            if(buliding.BuildingType == BuildingType
               || buliding.IsDestroyed()
               || buliding.BlockSize <= 0
               || (buliding.BuildingLevel == 0 && buliding.BuildingType == 3))
                continue;


            //检查是否在有效距离内
            Vector3 linePoint = GetBlockPoly().GetNearestPoint(buliding.GetBlockPoly().Center);
            Vector3 farLinePoint = buliding.GetBlockPoly().Center;
            float distSqr = (buliding.Position - linePoint).sqrMagnitude;
            // 1600 is a squared distance, so buildings more than 40 units from the nearest wall
            // point are ignored.
            if(distSqr > 1600f)
                continue;
            
            //检查碰撞
            NavPoly tPoly;
            // A building is linked only when the agent finds no intersecting poly between the wall
            // point and the building centre, and the link is recorded on both sides.
            if (!navAgent.FindIntersectPoly(linePoint, farLinePoint, bFlag, wFlag, out tPoly))
            {
                _linkedInfoList.Add(new LinkedInfo(buliding, linePoint, distSqr));
                buliding.AddLinkedWallInfo(this, linePoint, distSqr);
            }
        }
    }

    /// <summary>
    /// A favorite of -1 means any linked building counts; otherwise at least one linked building
    /// must match the favorite.
    /// </summary>
    public bool HasLinkedBuilding(int favorite)
    {
        if(favorite == -1)
            return _linkedInfoList.Count > 0;
        for(int i=0; i<_linkedInfoList.Count; ++i)
        {
            if(_linkedInfoList[i].building.IsMatchFavorite(favorite))
            {
                return true;
            }
        }
        return false;
    }

    public List<LinkedInfo> GetLinkedInfo()
    {
        return _linkedInfoList;
    }

    /// <summary>
    /// Removes every entry for that building, walking backwards so removals do not skip items.
    /// </summary>
    public void RemoveLinkedBuilding(BuildingBase building)
    {
        for(int i=_linkedInfoList.Count - 1; i>=0; --i)
        {
            if(_linkedInfoList[i].building == building)
                _linkedInfoList.RemoveAt(i);
        }
    }

    public List<LinkedInfo> LinkedBuildings
    {
        get { return _linkedInfoList; }
    }

    /// <summary>
    /// Orders entries by ascending squared distance for List.Sort, with equal distances comparing
    /// as 0.
    /// </summary>
    private static int BuildingDistCompare(LinkedInfo a, LinkedInfo b)
    {
        float v1 = a.distSqr;
        float v2 = b.distSqr;
        if (v1 < v2)
            return -1;
        if (v1 > v2)
            return 1;
        return 0;
    }
    //-------------------linked building
}
