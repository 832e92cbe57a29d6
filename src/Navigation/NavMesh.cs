/*
 * Keeps a rectangular navigation mesh as a flat list of axis-aligned NavPoly rectangles, each with
 * a bit flag, plus the edges and DtLinker links between neighbouring walkable polys. Init puts one
 * poly covering the whole area in the list and sets up three fixed grids from the same start
 * position: the physical range, a smaller building range and a coarser view grid used for
 * snapping. Flag polys are queued with SeparationPolyByFlagPloy and applied by
 * ProcessCurrentSeparationList. That step cuts overlapping polys around each flag poly, swaps the
 * pieces into the list and rebuilds links, either around the change or from scratch. Queries then
 * test points, segments, circles and footprints against the flagged polys to place objects, find
 * free spots and build masks or render quads.
 */
using System;
using System.Collections.Generic;
using Navigation;
using UnityEngine;
using Navigation.Detour;

namespace Navigation
{
    class NavMesh
    {    
        /// <summary>
        /// The current mesh: walkable and flagged rectangles that all queries scan in list order.
        /// Ids are reset to list positions after each separation pass.
        /// </summary>
        readonly List<NavPoly> _polyList = new List<NavPoly>();
        /// <summary>
        /// Shared borders between pairs of polys. Each edge gives two DtLinkers, one per direction,
        /// when both polys can be walked.
        /// </summary>
        readonly BetterList<NavEdge> _edgeList = new BetterList<NavEdge>();
        /// <summary>
        /// Queue of flag polys waiting to be cut into the mesh. SeparationPolyByFlagPloy fills it
        /// and ProcessCurrentSeparationList drains it from index 0.
        /// </summary>
        readonly BetterList<NavPoly> _willProcessSeparationMeshPolyList = new BetterList<NavPoly>();
        /// <summary>
        /// New pieces from the last ProcessSeparationPolyByFlagPloy, the flag copy included.
        /// BuildEdge reads them, so it must run after that step and before the next one clears the
        /// list.
        /// </summary>
        readonly List<NavPoly> _separatedPolyList = new List<NavPoly>();
        /// <summary>
        /// Polys replaced by the last separation step. Removing them from _polyList does not
        /// destroy them; BuildEdge destroys them and then clears this list.
        /// </summary>
        readonly List<NavPoly> _removedPolyList = new List<NavPoly>();

        /// <summary>
        /// Result of the last PickMesh call. Both stay null when the position fell outside the view
        /// grid.
        /// </summary>
        private NavCell _picCell = null;
        private NavPoly _picPoly = null;
        private int _cellSize = 0;

        private NavPoly _buildingPoly = null;
        private NavPoly _physicRangePoly = null;
        private NavPoly _viewPoly = null;

        /// <summary>
        /// Number of physical cells per view cell along each axis; view cells measure _cellSize *
        /// _cellScale. Init divides by it, so it must not be zero.
        /// </summary>
        private int _cellScale = 0;
        
        /// <summary>
        /// Reference buffer that GetPolysMaskColor copies over the output buffer before painting,
        /// so each call starts from the same contents rather than from the previous mask.
        /// </summary>
        Color[] colorBak = null;


        NavPoly _flagPoly=null;

        public NavMesh()
        {
        }

        /// <summary>
        /// Resets the polys, edges and global flag definitions, then builds three grids that share
        /// startPos: the physical range, the building range and the view grid. Afterwards _polyList
        /// holds a single poly covering the whole physical range.
        /// </summary>
        public void Init(Vector3 startPos, int row, int col, int cellSize, FieldFlagInfo[] fieldFlagInfos, int cellScale)
        {
            _polyList.Clear();
            _edgeList.Clear();

            NavGlobalConfigs.flagDefines.Clear();
            NavGlobalConfigs.flagDefines.AddRange(fieldFlagInfos);

            _cellSize = cellSize;
            _cellScale = cellScale;

            NavPoly rangePoly = new NavPoly();
            rangePoly.InitWithStartPos(startPos, row, col, cellSize);
            // The physical range is kept as a separate copy, so cutting rangePoly inside _polyList
            // later does not change Row, Col or the corner vertices.
            _physicRangePoly = NavPoly.CreatePolyByPoly(rangePoly);


            _buildingPoly = new NavPoly();
            // The building grid is 4 * cellScale cells smaller per axis. With row = 100 and
            // cellScale = 2 it has 92 rows, starting at the same startPos.
            _buildingPoly.InitWithStartPos(startPos, row - 4 * cellScale, col - 4 * cellScale, cellSize);

            _viewPoly = new NavPoly();
            // The view grid has cellScale times fewer and wider cells. Integer division truncates,
            // so row = 101 with cellScale = 2 gives 50 view rows, each 2 * cellSize wide.
            _viewPoly.InitWithStartPos(startPos, row / cellScale, col / cellScale, cellSize * cellScale);

            _polyList.Add(rangePoly);

            // Registers this mesh globally; a later Init on another NavMesh replaces it.
            NavGlobalConfigs.usedNavmesh = this;
        }

        /// <summary>
        /// Empties the polys, edges, flag definitions and the pending separation queue, and drops
        /// the three grids. The grid properties and range queries then need a new Init before use.
        /// Polys and edges are dropped without Destroy being called on them.
        /// </summary>
        public void Clean()
        {
            _polyList.Clear();
            _edgeList.Clear();

            NavGlobalConfigs.flagDefines.Clear();


            _physicRangePoly = null;
            _buildingPoly = null;
            _viewPoly = null;

            _willProcessSeparationMeshPolyList.Clear();
        }

        /// <summary>
        /// CellSize and CellScale expose integer fields as float.
        /// </summary>
        public float CellSize
        {
            get { return _cellSize; }
        }

        public float CellScale
        {
            get { return _cellScale; }
        }

        /// <summary>
        /// Row and Col describe the physical range. Like the other grid properties, they
        /// dereference a grid that is null before Init or after Clean.
        /// </summary>
        public int Row
        {
            get { return _physicRangePoly.Row; }
        }

        public int Col
        {
            get { return _physicRangePoly.Col; }
        }

        /// <summary>
        /// Building grid size: 4 * cellScale cells fewer per axis than Row and Col.
        /// </summary>
        public int BuildRow
        {
            get { return _buildingPoly.Row; }
        }

        public int BuildCol
        {
            get { return _buildingPoly.Col; }
        }

        /// <summary>
        /// View grid size: Row / cellScale by Col / cellScale.
        /// </summary>
        public int ViewRow
        {
            get { return _viewPoly.Row; }
        }

        public int ViewCol
        {
            get { return _viewPoly.Col; }
        }

        /// <summary>
        /// Center and the corners come from the building grid, not from the physical range.
        /// </summary>
        public Vector3 Center
        {
            get { return _buildingPoly.Center; }
        }

        public Vector3 Tl
        {
            get { return _buildingPoly.TopLeft; }
        }

        public Vector3 Br
        {
            get { return _buildingPoly.BottomRight; }
        }

        public int GetPolyListCount()
        {
            return _polyList.Count;
        }

        /// <summary>
        /// Appends the four physical-range corners as one quad. Triangles (0,1,2) and (0,2,3) use
        /// fixed indices, so the vertex list must be empty on entry for them to point at these
        /// corners. The uv entries pair with the vertices in the same order.
        /// </summary>
        public void GetCornerVertices(List<Vector3> vertices, List<int> triangles, List<Vector2> uv)
        {
            vertices.Add(_physicRangePoly.BottomLeft);
            vertices.Add(_physicRangePoly.TopLeft);
            vertices.Add(_physicRangePoly.TopRight);
            vertices.Add(_physicRangePoly.BottomRight);

            triangles.Add(0);
            triangles.Add(1);
            triangles.Add(2);
            triangles.Add(0);
            triangles.Add(2);
            triangles.Add(3);

            uv.Add(new Vector2(0, 0));
            uv.Add(new Vector2(1, 0));
            uv.Add(new Vector2(1, 1));
            uv.Add(new Vector2(0, 1));
        }

        /// <summary>
        /// Looks the cell up on the building grid, not on the view grid or in the poly list.
        /// </summary>
        public NavCell GetNavClosestCellByPos(Vector3 pos)
        {
            return _buildingPoly.FindCellByPos(pos);
        }


        public int GetFlagByName(string flagName)
        {
            return NavGlobalConfigs.GetFlagByName(flagName);
        }

        /// <summary>
        /// True when checkPoly lies within the building grid bounds. Flagged polys are not checked
        /// here.
        /// </summary>
        public bool IsContainedInBuildingRange(NavPoly checkPoly)
        {
            if (!_buildingPoly.IsContainPoly(checkPoly))
            {
                return false;
            }
            return true;
        }

        public bool IsContainedInBuildingRange(Vector3 pos)
        {
            return _buildingPoly.IsInPoly(pos);
        }

        /// <summary>
        /// Tests a w by h footprint centred on pos, with Tl at smaller x and larger z. For pos =
        /// (10,0,10), w = 4, h = 2 the corners are (8,0,11) and (12,0,9).
        /// </summary>
        public bool IsContainedInBuildingRange(Vector3 pos, float w, float h)
        {
            var Tl = pos + new Vector3(-w * 0.5f, 0, h * 0.5f);
            var Br = pos + new Vector3(w * 0.5f, 0, -h * 0.5f);
            return _buildingPoly.IsContainPoly(Tl, Br);
        }

        /// <summary>
        /// Uses the view grid bounds, which start at the same point as the building grid but can
        /// differ in size.
        /// </summary>
        public bool IsContainedInNavRange(Vector3 pos)
        {

            return _viewPoly.IsInPoly(pos);
        }

        /// <summary>
        /// Returns the first poly in list order whose flag shares a bit with blockFlag and whose
        /// rectangle the segment crosses. Unflagged polys never block, and blockFlag = 0 matches
        /// nothing.
        /// </summary>
        public bool IntersectByBlockField(Vector3 startPt, Vector3 endPt, int blockFlag, out NavPoly intersectPoly)
        {
            intersectPoly = null;
            if (blockFlag == 0)
            {
                return false;
            }

            foreach (var poly in _polyList)
            {
                if (poly.Flag == 0)
                    continue;
                if (((poly.Flag & blockFlag) > 0) && poly.IsIntersectWithSegment(startPt, endPt))
                {
                    intersectPoly = poly;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Like the overload above, but scans every blocking poly and keeps the one whose nearest
        /// point to startPt is closest. intersectPt is that nearest point, not where the segment
        /// enters the poly. An intersectDis of -1 means no candidate has been found yet.
        /// </summary>
        public bool IntersectByBlockField(Vector3 startPt, Vector3 endPt, int blockFlag,
            out NavPoly intersectPoly, out Vector3 intersectPt)
        {
            intersectPoly = null;
            intersectPt = Vector3.zero;
            if (blockFlag == 0)
            {
                return false;
            }
            bool intersect = false;
            float intersectDis = -1;
            foreach (var poly in _polyList)
            {
                if (poly.Flag == 0)
                    continue;
                if ((poly.Flag & blockFlag) > 0)
                {
                    var polyNearestPt = poly.GetNearestPoint(startPt);
                    {
                        if (poly.IsIntersectWithSegment(startPt, endPt))
                        {
                            intersect = true;
                            // Squared distances keep the same order as real distances without a
                            // square root.
                            var sqrDis = (startPt - polyNearestPt).sqrMagnitude;
                            if (intersectDis < 0 || intersectDis > sqrDis)
                            {
                                intersectDis = sqrDis;
                                intersectPoly = poly;
                                intersectPt = polyNearestPt;
                            }
                        }
                    }
                }
            }

            return intersect;
        }

        /// <summary>
        /// Collects every blocking poly the segment crosses, with the crossing point from
        /// IsIntersectWithSegment at the same index in intersectPts. Both lists are cleared first
        /// and stay empty when blockFlag is 0.
        /// </summary>
        public void GetIntersectBlockFields(Vector3 startPt, Vector3 endPt, int blockFlag, List<NavPoly> intersectPolys, List<Vector3> intersectPts )
        {
            intersectPolys.Clear();
            intersectPts.Clear();
            if (blockFlag == 0)
            {
                return;
            }

            foreach (var poly in _polyList)
            {
                if (poly.Flag == 0)
                    continue;
                {
                    Vector3 ptIntersect;
                    if ((poly.Flag & blockFlag) > 0 && poly.IsIntersectWithSegment(startPt, endPt,out ptIntersect))
                    {
                        intersectPolys.Add(poly);
                        intersectPts.Add(ptIntersect);
                    }
                }

            }
        }

        /// <summary>
        /// Recursive check that checkPoly sits in the building range on space allowed for flag.
        /// Allowed polys are unflagged ones and those sharing a bit with flag; any overlapping
        /// flagged poly without such a bit fails the check at once. If one allowed poly contains
        /// checkPoly, the check passes. Otherwise the part overlapping the first allowed poly is
        /// cut out, and every remaining piece is checked the same way.
        /// </summary>
        public bool IsContainedInBuildingRange(NavPoly checkPoly, int flag)
        {
            if (!_buildingPoly.IsContainPoly(checkPoly))
            {
                return false;
            }

            foreach (var poly in _polyList)
            {
                if (poly.Flag == 0)
                    continue;
                // Rejection pass: a flagged poly that shares no bit with flag touches checkPoly.
                if (((poly.Flag & flag) == 0) && checkPoly.IsIntersectPoly(poly))
                {
                    return false;
                }
            }

            // This condition skips exactly the polys rejected above, so only allowed polys are
            // tried as a full container.
            foreach (var poly in _polyList)
            {
                if (poly.Flag != 0 && ((poly.Flag & flag) == 0))
                    continue;

                if (poly.IsContainPoly(checkPoly))
                {
                    return true;
                }
            }

            // checkPoly spans several allowed polys. Take its overlap with the first one and split
            // checkPoly into the rectangles around that overlap.
            var tempPolys = new List<NavPoly>();
            var intersect = false;
            foreach (var poly in _polyList)
            {
                if (poly.Flag != 0 && ((poly.Flag & flag) == 0))
                    continue;

                if (checkPoly.IsIntersectPoly(poly))
                {
                    intersect = true;
                    var intersectPoly = checkPoly.GetIntersectPoly(poly);
                    intersectPoly.SetFlag(checkPoly.Flag, false);
                    // AddRange copies out of the shared static list returned by
                    // SeparationPolyByContainedPloy. The recursive calls below reuse and clear
                    // that list, so holding it directly would lose the pieces.
                    tempPolys.AddRange(SeparationPolyByContainedPloy(checkPoly, intersectPoly));
                    // The overlap only serves as a cutting template and is destroyed at once.
                    intersectPoly.Destroy();
                    break;
                }
            }

            // No allowed poly touches checkPoly, so no part of it lies on allowed space.
            if (!intersect)
            {
                return false;
            }

            // Every piece is checked and destroyed, even after one fails, and the result is true
            // only if all pieces pass. Example: a 4x2 poly straddling two allowed 2x2 polys loses
            // its overlap with the first one, and the remaining 2x2 piece is then contained by the
            // second.
            var result = true;
            foreach (var poly in tempPolys)
            {
                var r = IsContainedInBuildingRange(poly, flag);
                if (!r)
                {
                    result = false;
                }
                poly.Destroy();
            }
            tempPolys.Clear();
            return result;
        }


        /// <summary>
        /// Exposes the live list. Changes made through it skip the edge and id upkeep that the
        /// separation pass performs.
        /// </summary>
        public List<NavPoly> NavPolys
        {
            get { return _polyList; }
        }
        /// <summary>
        /// Picks only against the view grid. _picPoly then becomes the view grid itself, and
        /// _picCell its cell under pos.
        /// </summary>
        public void PickMesh(Vector3 pos)
        {
            _picPoly = null;
            _picCell = null;
            if (_viewPoly.IsInPoly(pos))
            {
                _picPoly = _viewPoly;
                _picCell = _viewPoly.FindCellByPos(pos);
            }

        }
        /// <summary>
        /// Reports the outcome of the last PickMesh call; pos is not read.
        /// </summary>
        public bool IsPickMesh(Vector3 pos)
        {

            return _picCell != null;
        }

        public NavCell GetPickCell()
        {
            return _picCell;
        }


        /// <summary>
        /// flag = -1 tests every poly, unflagged ones included. Any other value tests only polys
        /// for which IsFlag(flag) holds.
        /// </summary>
        public bool IsIntersectOtherPoly(NavPoly other,int flag=-1)
        {
            foreach (NavPoly poly in _polyList)
            {
                if (flag==-1||poly.IsFlag(flag))
                {
                    if (poly.IsIntersectPoly(other))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Nearest view-grid cell; the placement methods use it to snap positions.
        /// </summary>
        public NavCell GetNearestViewCellByPos(Vector3 pos)
        {
            NavCell nearstCell = _viewPoly.GetNearestCellByPos(pos);
            return nearstCell;
        }

        public NavCell GetBuildingCell(int row, int col)
        {

            return _buildingPoly.FindCellByIdx(row, col);
        }

        /// <summary>
        /// Picks the poly whose nearest cell centre is closest to pos by squared distance, with -1
        /// meaning none chosen yet; on a tie the earlier poly is kept. Returns false when _polyList
        /// is empty.
        /// </summary>
        public bool GetNearestCellByPos(Vector3 pos, out NavPoly nearstPoly, out NavCell nearstCell)
        {
            nearstPoly = null;
            nearstCell = null;
            float disSqr = -1;
            foreach (var poly in _polyList)
            {
                var tempCell = poly.GetNearestCellByPos(pos);
                var dis = (tempCell.Center - pos).sqrMagnitude;
                if (disSqr <0|| dis < disSqr)
                {
                    disSqr = dis;
                    nearstPoly = poly;
                    nearstCell = tempCell;
                }
            }
            return nearstCell != null;
        }


        /// <summary>
        /// Same search as GetNearestCellByPos. The chosen poly need not contain pos; it only has
        /// the closest cell centre.
        /// </summary>
        public bool GetPolyByPos(Vector3 pos, out NavPoly nearstPoly, out NavCell nearstCell)
        {
            nearstPoly = null;
            nearstCell = null;
            float disSqr = -1;
            foreach (var poly in _polyList)
            {
                var tempCell = poly.GetNearestCellByPos(pos);
                var dis = (tempCell.Center - pos).sqrMagnitude;
                if (disSqr < 0 || dis < disSqr)
                {
                    disSqr = dis;
                    nearstPoly = poly;
                    nearstCell = tempCell;
                }
            }
            return nearstCell != null;
        }

        /// <summary>
        /// Snaps a rowNum by colNum footprint to the view grid. It passes when the footprint fits
        /// in the building range and touches no flagged poly for which IsFlag(usedFlag) holds.
        /// </summary>
        public bool IsValidBuildingField(
            Vector3 pos,
            int rowNum, int colNum, int usedFlag)
        {
            var width = colNum * _cellSize;
            var height = rowNum * _cellSize;

            var halfW = width * 0.5f;
            var halfH = height * 0.5f;

            var offset = Vector3.zero;
            // A footprint side that is not a multiple of 2 * cellScale cells is shifted by half a
            // view cell on that axis. Example: cellSize 1 and cellScale 2 give cellRate 4; rowNum
            // = 2 leaves 2 % 4 = 2, so the centre moves 1 along z, while rowNum = 8 is not
            // shifted.
            var cellRate = 2 * _cellScale;
            if (rowNum % cellRate > 0)
            {
                offset.z += _cellSize * _cellScale * 0.5f;
            }
            if (colNum % cellRate > 0)
            {
                offset.x += _cellSize * _cellScale * 0.5f;
            }

            var navCell = GetNearestViewCellByPos(pos);
            // The snapped point comes from NearestPoint of the closest view cell; the offset is
            // added after snapping.
            pos = navCell.NearestPoint(pos) + offset;

            if (!IsContainedInBuildingRange(pos, width, height))
            {
                return false;
            }


            var center = pos;

            var tl = center + new Vector3(-halfW, 0, halfH);
            var br = center + new Vector3(halfW, 0, -halfH);

            NavPoly intersectPoly = null;
            // Flag > 0 leaves out unflagged polys. The first hit is enough to reject the
            // footprint.
            foreach (var poly in _polyList)
            {
                if (poly.Flag>0&&poly.IsFlag(usedFlag))
                    if( poly.IsIntersectField(tl,br))
                    {
                        intersectPoly = poly;
                        break;
                    }
            }
            if (null == intersectPoly)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as IsValidBuildingField, except that a given selCell is used for snapping
        /// instead of the nearest view cell. In that case the half-cell offset is added to center
        /// only, and pos stays the bare snapped point. With selCell null, both methods compute the
        /// same centre.
        /// </summary>
        public bool CanPutdown(Vector3 pos, NavCell selCell, int rowNum, int colNum, int usedFlag)
        {

            var width = colNum * _cellSize;
            var height = rowNum * _cellSize;

            var halfW = width * 0.5f;
            var halfH = height * 0.5f;

            var offset = Vector3.zero;

            Vector3 center;
            var cellRate = 2 * _cellScale;
            if (rowNum % cellRate > 0)
            {
                offset.z += _cellSize * _cellScale * 0.5f;
            }
            if (colNum % cellRate > 0)
            {
                offset.x += _cellSize * _cellScale * 0.5f;
            }





            if (null == selCell)
            {
                var navCell =GetNearestViewCellByPos(pos);
                pos = navCell.NearestPoint(pos) + offset;
                center = pos;
            }
            else
            {
                pos = selCell.NearestPoint(pos);
                center = pos + offset;
            }

            if (!IsContainedInBuildingRange(center, width, height))
            {
                return false;
            }

            


            var tl = center + new Vector3(-halfW, 0, halfH);
            var br = center + new Vector3(halfW, 0, -halfH);

            NavPoly intersectPoly = null;
            foreach (var poly in _polyList)
            {
                if (poly.Flag>0&&poly.IsFlag(usedFlag))
                    if (poly.IsIntersectField(tl, br))
                    {
                        intersectPoly = poly;
                        break;
                    }
            }

            if (null == intersectPoly)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Returns only the snapped centre that the placement methods use, with no range or overlap
        /// check.
        /// </summary>
        public Vector3 GetViewAlignedCenter(Vector3 center, int rowNum, int colNum)
        {
            var offset = Vector3.zero;
            var cellRate = 2 * _cellScale;
            if (rowNum % cellRate > 0)
            {
                offset.z += _cellSize * _cellScale * 0.5f;
            }
            if (colNum % cellRate > 0)
            {
                offset.x += _cellSize * _cellScale * 0.5f;
            }
            var navCell = GetNearestViewCellByPos(center);
            center = navCell.NearestPoint(center) + offset;
            return center;
        }

        /// <summary>
        /// Tries the snapped footprint first and returns true, with nearestCenter set to it, when
        /// it fits. Otherwise it looks for the closest poly that is unflagged or lacks usedFlag and
        /// has at least rowNum rows and colNum columns. The footprint moves to that poly's nearest
        /// cell, is pushed back inside the poly's bounds and is snapped again. Returns false only
        /// when no such poly exists; nearestCenter then holds the first snapped centre.
        /// </summary>
        public bool GetNearestFreeBuildingFieldCenter(Vector3 pos,NavCell selCell, int rowNum, int colNum,out Vector3 nearestCenter, int usedFlag)
        {
            var width = colNum * _cellSize;
            var height = rowNum * _cellSize;

            var halfW = width * 0.5f;
            var halfH = height * 0.5f;

            var offset = Vector3.zero;

            Vector3 center;
            var cellRate = 2 * _cellScale;
            if (rowNum % cellRate > 0)
            {
                offset.z += _cellSize * _cellScale * 0.5f;
            }
            if (colNum % cellRate > 0)
            {
                offset.x += _cellSize * _cellScale * 0.5f;
            }

            if (null == selCell)
            {
                var nearestCell =GetNearestViewCellByPos(pos);
                pos = nearestCell.NearestPoint(pos) + offset;
                center = pos;
            }
            else
            {
                pos = selCell.NearestPoint(pos);
                center = pos + offset;
            }

            nearestCenter = center;
            var tl = center + new Vector3(-halfW, 0, halfH);
            var br = center + new Vector3(halfW, 0, -halfH);

            if (IsContainedInBuildingRange(center, width, height))
            {
                NavPoly intersectPoly = null;
                foreach (var poly in _polyList)
                {
                    if (poly.Flag>0&&poly.IsFlag(usedFlag))
                        if (poly.IsIntersectField(tl, br))
                        {
                            intersectPoly = poly;
                            break;
                        }
                }

                if (null == intersectPoly)
                {
                    return true;
                }
            }           

            NavPoly resultPoly = null;
            NavCell resultCell=null;
            float disSqr = -1;
            
            foreach (var poly in _polyList)
            {
                // Candidate free polys are unflagged ones or those for which IsFlag(usedFlag) is
                // false, and they must be large enough in cells to hold the footprint.
                if (poly.Flag == 0||!poly.IsFlag(usedFlag))
                {
                    if (poly.Row < rowNum || poly.Col < colNum)
                    {
                        continue;
                    }
                    var tempCell = poly.GetNearestCellByPos(center);
                    var dis = (tempCell.Center - center).sqrMagnitude;
                    if (disSqr <0 || dis < disSqr)
                    {
                        disSqr = dis;
                        resultPoly = poly;
                        resultCell= tempCell;
                    }
                }
            }

            if (null == resultPoly)
            {
                return false;
            }

            

            var result = resultCell.NearestPoint(center);

            tl = result + new Vector3(-width * 0.5f, 0, height * 0.5f);
            br = result + new Vector3(width * 0.5f, 0, -height * 0.5f);
            // Clamps each axis so the footprint lies within resultPoly. Example: halfW = 2,
            // resultPoly spans x 10..20 and result.x = 11; tl.x = 9 < 10, so result.x becomes 12.
            // The z checks are mirrored because TopLeft has the larger z.
            if (tl.x < resultPoly.TopLeft.x)
            {
                result.x = resultPoly.TopLeft.x + halfW;
            }
            else if (br.x > resultPoly.BottomRight.x)
            {
                result.x = resultPoly.BottomRight.x - halfW;
            }

            if (tl.z > resultPoly.TopLeft.z)
            {
                result.z = resultPoly.TopLeft.z - halfH;
            }
            else if (br.z < resultPoly.BottomRight.z)
            {
                result.z = resultPoly.BottomRight.z + halfH;
            }

            // Snaps the clamped centre back to the view grid, with the same half-cell offset as
            // the first attempt.
            var navCell = GetNearestViewCellByPos(result);
            result = navCell.NearestPoint(result) + offset;
            nearestCenter = result;
            return true;
        }




        
        /// <summary>
        /// Looks for a spot radius away from center along referenceDir, with y set to zero. With
        /// checkIntersect, a poly whose flag has a bit outside usedFlag (blockFlag = ~usedFlag) and
        /// that crosses the path wins first; validPos is then that poly's nearest point to center.
        /// Otherwise checkFieldInRange tests the reference point and may slide it onto a
        /// neighbouring usedFlag poly.
        /// </summary>
        public bool FindValidFieldInRange(Vector3 center,float radius, bool checkIntersect, int usedFlag,Vector3 referenceDir, out Vector3 validPos)
        {
            center.y = 0;
            var referencePos = center + referenceDir*radius;

            NavPoly intersectPoly;
            Vector3 ptIntersect;
            if( checkIntersect && IntersectByBlockField(center, referencePos, ~usedFlag, out intersectPoly, out ptIntersect))
            {
                validPos = ptIntersect;
                return true;
            }

            if (checkFieldInRange(referencePos, usedFlag, referenceDir, out validPos, false))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Keeps the distance fixed and only rotates. It tries referenceDir, then the same radius
        /// at 30, 60 and so on up to 330 degrees about the y axis, twelve directions in all, and
        /// takes the first point lying inside a usedFlag poly. On failure validPos holds the last
        /// position tested, the 330 degree one.
        /// </summary>
        public bool FindValidFieldInRangeForFixDistance(Vector3 center, float radius, int usedFlag, Vector3 referenceDir, out Vector3 validPos)
        {
            center.y = 0;
            var referencePos = center + referenceDir * radius;
            if (checkFieldInRange(referencePos, usedFlag, referenceDir, out validPos,true))
            {
                return true;
            }

            validPos = referencePos;
            for (int angle = 30; angle < 360; angle += 30)
            {
                var rot = Quaternion.Euler(0, angle, 0);
                var rotDir = rot*referenceDir;
                var rotPos = center + rotDir*radius;
                if (checkFieldInRange(rotPos, usedFlag, rotDir, out validPos, true))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Distance by which the blocking poly's box is pushed back along referenceDir. It scales
        /// with the length of referenceDir.
        /// </summary>
        private const float _kStepRate = 0.1f;
        /// <summary>
        /// Passes when referencePos lies in a poly for which IsFlag(usedFlag) holds, keeping
        /// validPos = referencePos. Otherwise, unless fixedDistance is set, it finds a poly without
        /// usedFlag that holds referencePos and moves that poly's box back along referenceDir by
        /// _kStepRate. It then returns the nearest point of the first usedFlag poly the moved box
        /// touches. Example: referenceDir (1,0,0) shifts the box 0.1 toward negative x.
        /// </summary>
        private bool checkFieldInRange(Vector3 referencePos, int usedFlag, Vector3 referenceDir, out Vector3 validPos,bool fixedDistance)
        {
            validPos = referencePos;
            foreach (var poly in _polyList)
            {
                if (poly.IsFlag(usedFlag) && poly.IsInPoly(referencePos))
                {
                    return true;
                }
            }
            if (fixedDistance)
            {
                return false;
            }
            foreach (var poly in _polyList)
            {

                if (!poly.IsFlag(usedFlag) && poly.IsInPoly(referencePos))
                {
                    var tempTl = poly.TopLeft;
                    var tempBr = poly.BottomRight;
                    var offset = referenceDir*_kStepRate;
                    tempTl += -offset;
                    tempBr += -offset;
                    foreach (var poly1 in _polyList)
                    {
                        if (poly1 == poly || !poly1.IsFlag(usedFlag))
                        {
                            continue;
                        }
                        
                        if (poly1.IsIntersectField(tempTl,tempBr))
                        {
                            validPos = poly1.GetNearestPoint(referencePos);
                            return true;
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Clears validPoly, then fills it with polys for which IsFlag(usedFlag) holds and which
        /// IsIntersectCircularFast reports as touching the circle around center, with y set to
        /// zero.
        /// </summary>
        public void GetValidPolyInRange(Vector3 center, float radius, 
            int usedFlag, List<NavPoly> validPoly )
        {
            center.y = 0;
            validPoly.Clear();
            foreach (var poly in _polyList)
            {
                if (!poly.IsFlag(usedFlag))
                    continue;
                if (poly.IsIntersectCircularFast(center, radius))
                {
                    validPoly.Add(poly);
                }
            }
        }




        /// <summary>
        /// Normalizes the input into split pieces in separatedPolyList, then drops duplicates. For
        /// each piece, the first piece in the list that it contains is kept and any later contained
        /// ones are removed.
        /// </summary>
        public static void MegedPolys(List<NavPoly> polys, List<NavPoly> separatedPolyList)
        {
            separatedPolyList.Clear();
            NormalPolys(polys, separatedPolyList);


            // Snapshot of the pieces, so removals below do not stop any piece from acting as the
            // containing side.
            List<NavPoly> containedPolys = new List<NavPoly>();
            for (int i = 0; i < separatedPolyList.Count; i++)
            {
                NavPoly bigPoly = separatedPolyList[i];
                containedPolys.Add(bigPoly);
            }
            for (int j = 0; j < containedPolys.Count; j++)
            {
                NavPoly bp = containedPolys[j];
                int containedCount = 0;
                for (int i = 0; i < separatedPolyList.Count; i++)
                {
                    NavPoly cp = separatedPolyList[i];
                    if (bp.IsContainPoly(cp))
                    {
                        containedCount++;
                        if (containedCount > 1)
                        {
                            separatedPolyList.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rasterizes the polys onto the physical grid and emits one quad per horizontal run of
        /// covered cells, four vertices per quad. polyVerticesList is cleared first.
        /// </summary>
        public void MegedPolysFast(List<NavPoly> polys,List<Vector3> polyVerticesList)
        {
            polyVerticesList.Clear();
            int row = _physicRangePoly.Row;
            int col = _physicRangePoly.Col;
            byte[][] buff = new byte[row][];
            for (int i = 0; i < buff.Length; i++)
            {
                buff[i] = new byte[col];
            }

            // Corners are shifted half a cell in +x and +z so FindCellByPos lands inside a cell
            // rather than on a grid line. Rows are then filled from the bottom-right cell's row up
            // to, but not including, the top-left cell's row. Columns are filled from the top-left
            // cell's column up to, but not including, the bottom-right cell's column.
            float halfCellSize = _cellSize* 0.5f;
            foreach (NavPoly poly in polys)
            {
                Vector3 tl = poly.TopLeft + new Vector3(halfCellSize, 0, halfCellSize);
                Vector3 br = poly.BottomRight + new Vector3(halfCellSize, 0, halfCellSize);
                var cell = _physicRangePoly.FindCellByPos(tl);
                int proBeginRow = cell.RowIdx;
                int proBeginCol = cell.ColIdx;
                cell = _physicRangePoly.FindCellByPos(br);
                int proFinishRow = cell.RowIdx;
                int proFinishCol = cell.ColIdx;
                for (int j = proFinishRow; j < proBeginRow; j++)
                {
                    for (int k = proBeginCol; k < proFinishCol; k++)
                    {
                        buff[j][k] = 1;
                    }
                }
            }
            for (int i = 0; i < row; i++)
            {


                // Run scan: end tracks the last covered cell and form the first cell of the
                // current run. j goes up to col inclusive so that a run reaching the end of the
                // row is closed. Example with cells [0,1,1,0]: j = 0 moves form to 1, j = 1 and 2
                // set end, and j = 3 emits one quad from the top-left of cell 1 to the
                // bottom-right of cell 2.
                int form = 0;
                int end = 0;
                for (int j = 0; j <= col; j++)
                {

                    if (j < col && buff[i][j] > 0)
                    {
                        end = j;
                        continue;
                    }


                    // No covered cell since form, so skip past this empty cell.
                    if (form == j)
                    {
                        form = end = j + 1;
                        continue;
                    }

                    var tl = _physicRangePoly.FindCellByIdx(i, form).TopLeft;
                    var br = _physicRangePoly.FindCellByIdx(i, end).BottomRight;
                    var offset = br.x - tl.x;
                    // Vertex order is top-left, top-right, bottom-right, bottom-left; offset is
                    // the run width along x.
                    polyVerticesList.Add(tl);
                    polyVerticesList.Add(tl + new Vector3(offset, 0, 0));
                    polyVerticesList.Add(br);
                    polyVerticesList.Add(br + new Vector3(-offset, 0, 0));
                    form = end = j + 1;
                }
            }
        }

        /// <summary>
        /// Paints the polys as white texels into a row by col colour buffer scaled from the
        /// physical grid. Cell indices are multiplied by row / Row and col / Col and truncated, so
        /// with Row = 200 and row = 100, physical row 37 maps to texel row 18.
        /// </summary>
        public void GetPolysMaskColor(List<NavPoly> polys, int row, int col, ref Color[] colorBuffer)
        {
            int meshRow = _physicRangePoly.Row;
            int meshCol = _physicRangePoly.Col;
            float rate = (float)row/ meshRow;
            float colRate = (float)col/ meshCol;
            // A null buffer allocates both the output and colorBak. Later calls reset the output
            // from colorBak before painting.
            if (null == colorBuffer)
            {
                colorBuffer = new Color[row * col];
                colorBak = new Color[row * col];
            }
            else
            {
                colorBak.CopyTo(colorBuffer, 0);
            }
            float halfCellSize = _cellSize * 0.5f;
            foreach (var poly in polys)
            {
                Vector3 tl = poly.TopLeft + new Vector3(halfCellSize, 0, halfCellSize);
                Vector3 br = poly.BottomRight + new Vector3(halfCellSize, 0, halfCellSize);
                var cell = _physicRangePoly.GetNearestCellByPos(tl);
                int proBeginRow = (int)(cell.RowIdx* rate);
                int proBeginCol = (int)(cell.ColIdx * colRate);
                cell = _physicRangePoly.GetNearestCellByPos(br);
                int proFinishRow = (int)(cell.RowIdx * rate);
                int proFinishCol = (int)(cell.ColIdx * colRate);
                for (int i = proFinishRow; i < proBeginRow; i++)
                {
                    for (int j = proBeginCol; j < proFinishCol; j++)
                    {
                        // Indexed column-major (j*row+i), unlike GetCellsMasks, which is row-major
                        // (i*col+j).
                        colorBuffer[j * row + i] = new Color(1, 1, 1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Marks with 1 the building-grid cells covered by the polys, row-major with index row *
        /// Col + column; all other cells stay 0. Corners get the same half-cell shift and half-open
        /// ranges as in MegedPolysFast. Nearest cells are used, so a corner outside the building
        /// grid still maps to a cell of it.
        /// </summary>
        public byte[] GetCellsMasks(List<NavPoly> polys)
        {
            int col = this._buildingPoly.Col;

            int meshRow = _buildingPoly.Row;
            int meshCol = _buildingPoly.Col;
            int total = meshRow * meshCol;
            byte[] maskBuffer = new byte[total];
            for (int i = 0; i < total; i++)
            {
                maskBuffer[i]=0;
            }

            
            float halfCellSize = _cellSize * 0.5f;
            foreach (var poly in polys)
            {
                Vector3 tl = poly.TopLeft + new Vector3(halfCellSize, 0, halfCellSize);
                Vector3 br = poly.BottomRight + new Vector3(halfCellSize, 0, halfCellSize);
                var cell = _buildingPoly.GetNearestCellByPos(tl);
                int proBeginRow = cell.RowIdx;
                int proBeginCol = cell.ColIdx;
                cell = _buildingPoly.GetNearestCellByPos(br);
                int proFinishRow = cell.RowIdx;
                int proFinishCol = cell.ColIdx;
                for (int i = proFinishRow; i < proBeginRow; i++)
                {
                    for (int j = proBeginCol; j < proFinishCol; j++)
                    {
                        maskBuffer[i * col + j] = 1;
                    }
                }
            }
            return maskBuffer;
        }

        /// <summary>
        /// Applies queued flag polys. With all, the whole queue is processed in one call, and polys
        /// are merged and every edge rebuilt once after the last entry. Otherwise one flag poly is
        /// applied per call and only edges around the changed area are updated, so the work can be
        /// spread over calls until IsSeparationPolyComplete returns true.
        /// </summary>
        public void ProcessCurrentSeparationList(bool all = false)
        {


            if (all)
            {
                // The increment i--, i++ leaves i at 0, so each pass handles the head of the queue
                // and RemoveAt(i) removes it; the loop ends when the queue is empty. The merge and
                // full rebuild run when the head is also the last entry.
                for (int i = 0; i < _willProcessSeparationMeshPolyList.size; i--, i++)
                {
                    var poly = _willProcessSeparationMeshPolyList[i];
                    ProcessSeparationPolyByFlagPloy(poly);
                    if (i == _willProcessSeparationMeshPolyList.size - 1)
                    {
                        CombinePloys(_polyList);
                        ReBuildEdge();
                        for (int j = 0; j < _polyList.Count; j++)
                        {
                            _polyList[j].id = j;
                        }
                    }
                    _willProcessSeparationMeshPolyList.RemoveAt(i);
                }
            }
            else
            {
                if (_willProcessSeparationMeshPolyList.size > 0)
                {
                    var poly = _willProcessSeparationMeshPolyList[0];
                    // The entry is dequeued before processing, so it is gone even if processing
                    // returns early.
                    _willProcessSeparationMeshPolyList.RemoveAt(0);
                    ProcessSeparationPolyByFlagPloy(poly);
                    BuildEdge();
                    // Ids are reset to list positions because cutting changed the list.
                    for (int j = 0; j < _polyList.Count; j++)
                    {
                        _polyList[j].id = j;
                    }
                }
            }
        }

        /// <summary>
        /// Only queues a flag poly with positive rows and columns. Nothing changes until
        /// ProcessCurrentSeparationList runs.
        /// </summary>
        public void SeparationPolyByFlagPloy(NavPoly flagPoly)
        {
            if (flagPoly == null || flagPoly.Row <= 0 || flagPoly.Col <= 0)
            {
                return;
            }
            _willProcessSeparationMeshPolyList.Add(flagPoly);
        }

        public bool IsSeparationPolyComplete()
        {
            return _willProcessSeparationMeshPolyList.size == 0;
        }

        /// <summary>
        /// Cuts a copy of flagPoly into the mesh. Polys it contains are removed, and a poly that
        /// contains it is split into the rectangles around it. A poly that only partly overlaps is
        /// split around the overlap, whose flag is set from the flag poly. Replaced polys go to
        /// _removedPolyList, and the pieces plus the flag copy are appended to _polyList after the
        /// scan.
        /// </summary>
        private void ProcessSeparationPolyByFlagPloy(NavPoly flagPoly)
        {
            _flagPoly = null;

            _separatedPolyList.Clear();
            _removedPolyList.Clear();
            // The mesh gets a copy, not the queued poly itself; a null copy leaves the mesh
            // unchanged.
            var newFlagPoly = NavPoly.CreatePolyByPoly(flagPoly);
            if (null == newFlagPoly)
            {
                return;
            }
            var newFlag = newFlagPoly;


            _separatedPolyList.Add(newFlag);
            _flagPoly = newFlag;

            // Removing at i and stepping i back keeps the scan from skipping the next poly. Pieces
            // are held back until the loop ends so they are not tested against the flag poly
            // again.
            for (int i = 0; i < _polyList.Count; i++)
            {
                var poly = _polyList[i];

                if (newFlag.IsContainPoly(poly))
                {
                    _polyList.RemoveAt(i);
                    _removedPolyList.Add(poly);
                    i--;
                    continue;
                }

                if (newFlag.IsIntersectPoly(poly))
                {
                    if (poly.IsContainPoly(newFlag))
                    {
                        var separatedPolys = SeparationPolyByContainedPloy(poly, newFlag);
                        // AddRange copies out of the shared static result list before the next
                        // split call clears it.
                        _separatedPolyList.AddRange(separatedPolys);
                    }
                    else
                    {
                        var intersectPoly = poly.GetIntersectPoly(newFlag);
                        intersectPoly.SetFlag(newFlag.Flag, false);
                        var separatedPolys = SeparationPolyByContainedPloy(poly, intersectPoly);
                        _separatedPolyList.AddRange(separatedPolys);
                    }
                    _polyList.RemoveAt(i);
                    _removedPolyList.Add(poly);
                    i--;
                }

            }
            _polyList.AddRange(_separatedPolyList);
            DtNavMeshQuery.ClearCatch();
        }

        /// <summary>
        /// Updates links only around the last processed flag poly, using _removedPolyList and
        /// _separatedPolyList from ProcessSeparationPolyByFlagPloy.
        /// </summary>
        private void BuildEdge()
        {
            // All replaced polys are destroyed before edges are scanned. A neighbour that was
            // itself replaced then tests as destroyed and is not collected as a link target.
            foreach (var removedPoly in _removedPolyList)
            {
                removedPoly.Destroy();
            }
            //build edge

            var removedLinkPolys = new List<NavPoly>();
            // Drops every edge touching a replaced poly and remembers its surviving neighbour,
            // which may appear more than once. The new pieces are linked to these neighbours
            // below.
            for (int i = 0; i < _removedPolyList.Count; i++)
            {
                var removedPoly = _removedPolyList[i];

                for (int j = 0; j < _edgeList.size; j++)
                {
                    NavEdge edge = _edgeList[j];
                    if (edge.p1 == removedPoly)
                    {
                        if (!edge.p2.IsDestroyed())
                        {
                            removedLinkPolys.Add(edge.p2);
                        }
                        edge.Destroy();
                        _edgeList.RemoveAt(j);
                        j--;
                    }
                    else if (edge.p2 == removedPoly)
                    {
                        if (!edge.p1.IsDestroyed())
                        {
                            removedLinkPolys.Add(edge.p1);
                        }
                        edge.Destroy();
                        _edgeList.RemoveAt(j);
                        j--;
                    }
                }
            }
            _removedPolyList.Clear();

            //new edge
            for (int i = 0; i < _separatedPolyList.Count; i++)
            {
                // Edges among the new pieces, one check for each unordered pair.
                for (int j = i + 1; j < _separatedPolyList.Count; j++)
                {
                    NavEdge edge = _separatedPolyList[i].CaculatePolyEdge(_separatedPolyList[j]);
                    if (edge != null)
                    {
                        _edgeList.Add(edge);
                    }
                }
            }

            // Edges from the new pieces to the neighbours of replaced polys; polys elsewhere keep
            // their edges.
            for (int i = 0; i < _separatedPolyList.Count; i++)
            {
                for (int j = 0; j < removedLinkPolys.Count; j++)
                {
                    NavEdge edge = _separatedPolyList[i].CaculatePolyEdge(removedLinkPolys[j]);
                    if (edge != null)
                    {
                        _edgeList.Add(edge);
                    }
                }
            }

            //rebuild operate
            for (int i = _polyList.Count - 1; i >= 0; i--)
            {
                // Linkers are rebuilt for every poly from the full edge list, not only for the
                // changed area.
                NavPoly poly = _polyList[i];
                poly.ClearLinker();
            }
            for (int i = _edgeList.size - 1; i >= 0; i--)
            {
                NavEdge edge = _edgeList[i];

                // Edges touching a poly that cannot be walked stay in _edgeList but get no
                // linkers.
                if (!edge.p1.CanWalk() || !edge.p2.CanWalk())
                {
                    continue;
                }

                {
                    // Each walkable edge gives two linkers, one on each poly pointing at the
                    // other, both with the summed cost and the shared edge endpoints v1 and v2.
                    DtLinker linkedPoly = DtLinker.CreateDtLinker();
                    linkedPoly.linkPoly = edge.p2;
                    linkedPoly.cost = edge.cost1 + edge.cost2;
                    linkedPoly.edgePt1 = edge.v1;
                    linkedPoly.edgePt2 = edge.v2;
                    edge.p1.AddLinker(linkedPoly);
                }

                {
                    DtLinker linkedPoly = DtLinker.CreateDtLinker();
                    linkedPoly.linkPoly = edge.p1;
                    linkedPoly.cost = edge.cost1 + edge.cost2;
                    linkedPoly.edgePt1 = edge.v1;
                    linkedPoly.edgePt2 = edge.v2;
                    edge.p2.AddLinker(linkedPoly);
                }
            }
        }

        /// <summary>
        /// Full rebuild: destroys all edges, computes one for each pair of polys in _polyList
        /// (O(n²) pairs), then recreates linkers the same way BuildEdge does.
        /// </summary>
        private void ReBuildEdge()
        {
            for (int i = _edgeList.size - 1; i >= 0; i--)
            {
                _edgeList[i].Destroy();
            }
            _edgeList.Clear();
            for (int i = 0; i < _polyList.Count; i ++)
            {
                for (int j = i + 1; j < _polyList.Count; j++)
                {
                    NavEdge edge = _polyList[i].CaculatePolyEdge(_polyList[j]);
                    if (edge != null)
                    {
                        _edgeList.Add(edge);
                    }
                }
                
            }
            for (int i = _polyList.Count - 1; i >= 0; i--)
            {
                NavPoly poly = _polyList[i];
                poly.ClearLinker();
            }
            for (int i = _edgeList.size -1 ; i >= 0; i--)
            {
                NavEdge edge = _edgeList[i];

                if (!edge.p1.CanWalk() || !edge.p2.CanWalk())
                {
                    continue;
                }

                {
                    DtLinker linkedPoly = DtLinker.CreateDtLinker();
                    linkedPoly.linkPoly = edge.p2;
                    linkedPoly.cost = edge.cost1 + edge.cost2;
                    linkedPoly.edgePt1 = edge.v1;
                    linkedPoly.edgePt2 = edge.v2;
                    edge.p1.AddLinker(linkedPoly);
                }
                
                {
                    DtLinker linkedPoly = DtLinker.CreateDtLinker();
                    linkedPoly.linkPoly = edge.p1;
                    linkedPoly.cost = edge.cost1 + edge.cost2;
                    linkedPoly.edgePt1 = edge.v1;
                    linkedPoly.edgePt2 = edge.v2;
                    edge.p2.AddLinker(linkedPoly);
                }
            }
        }

        /// <summary>
        /// Merges pairs that NavPoly.CombinePoly accepts, over and over. The merged poly replaces
        /// slot i, the partner at j &gt; i is removed, and both originals are destroyed. i is
        /// stepped back so the new poly is tried again against all later entries. Example: strips
        /// A, B and C, where A and B merge into AB and AB then merges with C, end as one poly.
        /// </summary>
        public static void CombinePloys(List<NavPoly> separatedPolyList)
        {
            for (int i = 0; i < separatedPolyList.Count; i++)
            {
                NavPoly bigPoly = separatedPolyList[i];
                for (int j = i + 1; j < separatedPolyList.Count; j++)
                {
                    NavPoly cp = separatedPolyList[j];

                    NavPoly mergedPoly = NavPoly.CombinePoly(bigPoly, cp);
                    if (null != mergedPoly)
                    {
                        cp.Destroy();
                        bigPoly.Destroy();
                        // cp sits after i, so removing it leaves index i on bigPoly's slot.
                        separatedPolyList.Remove(cp);
                        separatedPolyList[i] = mergedPoly;
                        i--;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Collects every distinct x and z edge coordinate, equal within NavGeometry.floatEpsilon, and
        /// splits each poly along those lines. Polys that overlap then share exact boundaries,
        /// which lets the containment pass in MegedPolys drop duplicates.
        /// </summary>
        private static void NormalPolys(List<NavPoly> polyList, List<NavPoly> normalPolyList)
        {
            normalPolyList.Clear();

            // yList holds z coordinates.
            var xList = new List<float>();
            var yList = new List<float>();

            for (int i = 0; i < polyList.Count; i++)
            {
                var poly = polyList[i];

                xList.Add(poly.TopLeft.x);
                xList.Add(poly.BottomRight.x);

                yList.Add(poly.TopLeft.z);
                yList.Add(poly.BottomRight.z);

            }
            xList.Sort();
            yList.Sort();

            // After sorting, close values are adjacent, so one pass that removes the later value
            // of each near-equal pair leaves every value at least floatEpsilon from its
            // predecessor.
            for (int i = 1; i < xList.Count; i++)
            {
                if (Math.Abs(xList[i] - xList[i - 1]) < NavGeometry.floatEpsilon)
                {
                    xList.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 1; i < yList.Count; i++)
            {
                if (Math.Abs(yList[i] - yList[i - 1]) < NavGeometry.floatEpsilon)
                {
                    yList.RemoveAt(i);
                    i--;
                }
            }

            DebugLog.Log("----NormalPolys");
            DebugLog.Log("xList count " + xList.Count.ToString());
            DebugLog.Log("yList count " + yList.Count.ToString());
            var list=new List<NavPoly>();
            // The lists are empty only when polyList is. Each poly is split on the x lines first,
            // and each resulting piece then on the z lines.
            if (xList.Count > 0)
            {


                foreach (var poly in polyList)
                {
                    poly.SeperateByXLines(xList, list);
                }
            }
            else
            {
                list = polyList;
            }
            if (yList.Count > 0)
            {
                foreach (var poly in list)
                {
                    poly.SeperateByZLines(yList, normalPolyList);
                }
            }
            else
            {
                normalPolyList.AddRange(list);
            }
            return;
        }

        /// <summary>
        /// Static variant that writes to output lists instead of the mesh. Without overlap, a copy
        /// of poly is added. If poly contains flagPoly, only the pieces of poly around it are
        /// added. Otherwise poly is copied unsplit, and flagPolyList gets the overlap, carrying
        /// flagPoly's flag, plus the pieces of flagPoly around that overlap.
        /// </summary>
        public static void SeparationPolyByFlagPloy(NavPoly poly, NavPoly flagPoly, List<NavPoly> separatedPolyList,List<NavPoly> flagPolyList)
        {
            if (!flagPoly.IsIntersectPoly(poly))
            {
                var newPoly = NavPoly.CreatePolyByPoly(poly);
                if (null != newPoly)
                {
                    separatedPolyList.Add(newPoly);
                }
                return;
            }
           
            if (poly.IsContainPoly(flagPoly))
            {
                separatedPolyList.AddRange(SeparationPolyByContainedPloy(poly, flagPoly));
            }
            else
            {
                var newPoly = NavPoly.CreatePolyByPoly(poly);
                if (null != newPoly)
                {
                    separatedPolyList.Add(newPoly);
                }

                var intersectPoly = flagPoly.GetIntersectPoly(poly);
                intersectPoly.SetFlag(flagPoly.Flag, false);
               
                
                flagPolyList.Add(intersectPoly);
                // AddRange copies from the shared static result list.
                flagPolyList.AddRange(SeparationPolyByContainedPloy(flagPoly, intersectPoly));
            }
        }


        /// <summary>
        /// Shared result buffer for SeparationPolyByContainedPloy. Each call clears it, so results
        /// must be copied before the next call, recursive calls included.
        /// </summary>
        private static readonly List<NavPoly> _gTempPolys= new List<NavPoly>();
        /// <summary>
        /// Splits poly into up to eight rectangles around flagPoly, all with poly's flag and cell
        /// size. The left and right bands are each split into three blocks, and there are strips
        /// above and below flagPoly. Returns an empty list unless poly both touches and contains
        /// flagPoly. Pieces for which CreatePolyByRange returns null are left out.
        /// </summary>
        public static List<NavPoly> SeparationPolyByContainedPloy(NavPoly poly, NavPoly flagPoly)
        {
            _gTempPolys.Clear();
            if (!poly.IsIntersectPoly(flagPoly))
            {
                return _gTempPolys;
            }
            {
                if (poly.IsContainPoly(flagPoly))
                {
                    float cellSize = poly.CellSize;
                    var polyTl = poly.TopLeft;
                    var flagTl = flagPoly.TopLeft;
                    // Top-left corner block: x from poly's left edge to flagPoly's left edge, z
                    // from poly's top to flagPoly's top.
                    NavPoly newPoly = NavPoly.CreatePolyByRange(polyTl, flagTl, cellSize,poly.Flag);
                    if (null != newPoly)
                    {
                        _gTempPolys.Add(newPoly);
                    }

                    // Left block, level with flagPoly.
                    polyTl = new Vector3(poly.TopLeft.x, 0, flagPoly.TopLeft.z);
                    flagTl = new Vector3(flagPoly.TopLeft.x, 0, flagPoly.BottomRight.z);
                    newPoly = NavPoly.CreatePolyByRange(polyTl, flagTl, poly.CellSize, poly.Flag);
                    if (null != newPoly)
                    {
                        _gTempPolys.Add(newPoly);
                    }

                    // Bottom-left corner block.
                    polyTl = new Vector3(poly.TopLeft.x, 0, flagPoly.BottomRight.z);
                    flagTl = new Vector3(flagPoly.TopLeft.x, 0, poly.BottomRight.z);
                    newPoly = NavPoly.CreatePolyByRange(polyTl, flagTl, poly.CellSize, poly.Flag);
                    if (null != newPoly)
                    {
                        _gTempPolys.Add(newPoly);
                    }

                    // Top-right corner block.
                    polyTl = new Vector3(flagPoly.BottomRight.x, 0, poly.TopLeft.z);
                    flagTl = new Vector3(poly.BottomRight.x, 0, flagPoly.TopLeft.z);
                    newPoly = NavPoly.CreatePolyByRange(polyTl, flagTl, poly.CellSize, poly.Flag);
                    if (null != newPoly)
                    {
                        _gTempPolys.Add(newPoly);
                    }

                    // Right block, level with flagPoly.
                    polyTl = new Vector3(flagPoly.BottomRight.x, 0, flagPoly.TopLeft.z);
                    flagTl = new Vector3(poly.BottomRight.x, 0, flagPoly.BottomRight.z);
                    newPoly = NavPoly.CreatePolyByRange(polyTl, flagTl, poly.CellSize, poly.Flag);
                    if (null != newPoly)
                    {
                        _gTempPolys.Add(newPoly);
                    }

                    // Bottom-right corner block.
                    polyTl = new Vector3(flagPoly.BottomRight.x, 0, flagPoly.BottomRight.z);
                    flagTl = poly.BottomRight;
                    newPoly = NavPoly.CreatePolyByRange(polyTl, flagTl, poly.CellSize, poly.Flag);
                    if (null != newPoly)
                    {
                        _gTempPolys.Add(newPoly);
                    }

                    // Strip directly above flagPoly.
                    polyTl = new Vector3(flagPoly.TopLeft.x, 0, poly.TopLeft.z);
                    flagTl = new Vector3(flagPoly.BottomRight.x, 0, flagPoly.TopLeft.z);
                    newPoly = NavPoly.CreatePolyByRange(polyTl, flagTl, poly.CellSize, poly.Flag);
                    if (null != newPoly)
                    {
                        _gTempPolys.Add(newPoly);
                    }

                    // Strip directly below flagPoly.
                    polyTl = new Vector3(flagPoly.TopLeft.x, 0, flagPoly.BottomRight.z);
                    flagTl = new Vector3(flagPoly.BottomRight.x, 0, poly.BottomRight.z);
                    newPoly = NavPoly.CreatePolyByRange(polyTl, flagTl, poly.CellSize, poly.Flag);
                    if (null != newPoly)
                    {
                        _gTempPolys.Add(newPoly);
                    }
                    return _gTempPolys;
                }
            }

            return _gTempPolys;
        }
    }
}
