/*
 * Models an axis-aligned rectangle on the XZ plane, split into a grid of square cells, used as one
 * polygon of a navigation mesh. Instances come from a static pool through CreateNavPoly,
 * CreatePolyByRange or CreatePolyByPoly and go back to it through Destroy. Each factory calls
 * InitWithStartPos, which derives the four corners from a center, a row and column count and a
 * cell size, and then SetFlag, which caches the flag's configuration. The other methods read those
 * corners to test overlap with points, segments, circles and other polys; to build the shared
 * NavEdge between touching polys; to split and merge polys along grid lines; and to map positions
 * to cells. By convention tl has the smallest x and largest z, br the largest x and smallest z,
 * rows count up along z from the bottom edge and columns count along x from the left edge.
 */
using System.Collections.Generic;
using UnityEngine;
using Navigation.Detour;

namespace Navigation
{
    class NavPoly
    {
        /// <summary>
        /// 在导航网格中的唯一标识
        /// </summary>
        public int id;
        /// <summary>
        /// Center of the rectangle; every corner is computed from it and kept in step by UpdatePos.
        /// </summary>
        Vector3 _cPoint;
        /// <summary>
        /// Corner with minimum x and maximum z; most range tests use only _tlPoint and _brPoint as
        /// the rectangle's bounds.
        /// </summary>
        Vector3 _tlPoint;
        /// <summary>
        /// Corner with maximum x and minimum z.
        /// </summary>
        Vector3 _brPoint;
        /// <summary>
        /// Bottom-left corner; it is the origin used for cell row and column math.
        /// </summary>
        Vector3 _blPoint;
        Vector3 _trPoint;
        /// <summary>
        /// Side length of one square cell; both width and height are whole multiples of it.
        /// </summary>
        float _cellSize;
        /// <summary>
        /// Number of cells along z.
        /// </summary>
        int _rowNum;
        /// <summary>
        /// Number of cells along x.
        /// </summary>
        int _colNum;
        /// <summary>
        /// Bit mask of area flags; the value 0 is treated by IsFlag as matching every flag.
        /// </summary>
        int _flag;
        DtLinker _firstLinker; // 第一个链接这个节点的linker
        /// <summary>
        /// Configuration looked up for the current _flag by SetFlag; it may be null, and CanWalk
        /// and CaculatePolyEdge then fall back to walkable with a cost of 1.
        /// </summary>
        FieldFlagInfo _flagInfo;

        #region 相关对象的创建和销毁
        /// <summary>
        /// Set while the object sits in the pool, so holders of a stale reference can check
        /// IsDestroyed.
        /// </summary>
        bool _bDestroyed = false;
        public NavPoly()
        {

        }

        /// <summary>
        /// Shared pool of released polys; it is not synchronized, so all calls that create or
        /// destroy polys must come from one thread.
        /// </summary>
        static readonly Stack<NavPoly> _gNavPolyPool = new Stack<NavPoly>();
        /// <summary>
        /// Drops every pooled object; polys still in use are not affected.
        /// </summary>
        public static void Clean()
        {
            _gNavPolyPool.Clear();
        }
        /// <summary>
        /// A reused object keeps its previous geometry, id and links until InitWithStartPos runs,
        /// so each caller here must initialize it before use.
        /// </summary>
        public static NavPoly CreateNavPoly()
        {
            NavPoly result;
            if (_gNavPolyPool.Count == 0)
            {
                result = new NavPoly();
            }
            else
            {
                result = _gNavPolyPool.Pop();
            }

            result._bDestroyed = false;
            return result;
        }

        /// <summary>
        /// Does not clear any fields; the next CreateNavPoly caller resets them through
        /// InitWithStartPos.
        /// </summary>
        static void DestroyNavPoly(NavPoly poly)
        {
            poly._bDestroyed = true;
            _gNavPolyPool.Push(poly);
        }

        public bool IsDestroyed()
        {
            return _bDestroyed;
        }

        /// <summary>
        /// Releases the link chain first and then returns this object to the pool, so it must not
        /// be used afterwards.
        /// </summary>
        public void Destroy()
        {
            ClearLinker();
            DestroyNavPoly(this);
        }

        public int Row
        {
            get
            {
                return _rowNum;
            }
        }
        public int Col
        {
            get
            {
                return _colNum;
            }
        }

        #endregion

        #region 初始化相关
        /// <summary>
        /// Sets the center, cell grid and all four corners and empties the link chain. For example,
        /// startPos (0,0,0), 2 rows, 4 columns and cell size 1 give a width of 4 and a height of 2,
        /// so tl is (-2,0,1) and br is (2,0,-1). The flag is reset to 0, but _flagInfo is left
        /// alone until SetFlag runs.
        /// </summary>
        public void InitWithStartPos(Vector3 startPos, int cellRowNum, int cellColNum, float cellSize)
        {
            _flag = 0;
            _cellSize = cellSize;
            _rowNum = cellRowNum;
            _colNum = cellColNum;
            _cPoint = startPos;
            float width = _colNum * _cellSize;
            float height = _rowNum * _cellSize;
            _tlPoint = _cPoint + new Vector3(-width * 0.5f, 0, height * 0.5f);

            _brPoint = _cPoint + new Vector3(width * 0.5f, 0, -height * 0.5f);
            _blPoint = _cPoint + new Vector3(-width * 0.5f, 0, -height * 0.5f);

            _trPoint = _cPoint + new Vector3(width * 0.5f, 0, height * 0.5f);

            // Drops the link to the old chain without destroying it, which matters when a pooled
            // object is reinitialized.
            _firstLinker = null;
        }

        /// <summary>
        /// 清空Linker
        /// </summary>
        public void ClearLinker()
        {
            // Calls Destroy only on the head of the chain.
            if (_firstLinker != null)
            {
                _firstLinker.Destroy();
                _firstLinker = null;
            }
        }

        /// <summary>
        /// The first linker becomes the head of the chain; later ones are passed to the head's
        /// AddLinkPoly to be attached behind it.
        /// </summary>
        public void AddLinker(DtLinker linker)
        {
            if (_firstLinker == null)
            {
                _firstLinker = linker;
            }
            else
            {
                _firstLinker.AddLinkPoly(linker);
            }
            
        }

        public DtLinker FirstLinker {
            get {
                return _firstLinker;
            }
        }

        /// <summary>
        /// Reports whether a linker whose target poly does not match flag has an edge on the same
        /// axis-parallel line as segment p1-p2. Only the line is compared (its z for horizontal
        /// edges, its x for vertical ones), not whether the two segments overlap along it. For
        /// example, with p1 (0,0,5) and p2 (3,0,5), a horizontal linker edge at z 5 anywhere along
        /// x returns true.
        /// </summary>
        public bool LinkedOnEdge(Vector3 p1, Vector3 p2, int flag)
        {
            bool isVertical = Mathf.Abs(p1.x - p2.x) < NavGeometry.floatEpsilon;
            bool isHorizontal = Mathf.Abs(p1.z - p2.z) < NavGeometry.floatEpsilon;

            var linker = _firstLinker;
            while (linker != null)
            {
                // Linkers into polys that match flag are skipped; a poly whose flag is 0 always
                // matches, so it is always skipped here.
                if (linker.linkPoly.IsFlag(flag))
                {
                    linker = linker.Next;
                    continue;
                }

                bool otherIsVertial = Mathf.Abs(linker.edgePt1.x - linker.edgePt2.x) < NavGeometry.floatEpsilon;
                bool otherIsHorizontal = Mathf.Abs(linker.edgePt1.z - linker.edgePt2.z) < NavGeometry.floatEpsilon;
                if (isHorizontal && otherIsHorizontal)
                {
                    if (Mathf.Abs(p1.z - linker.edgePt2.z) < NavGeometry.floatEpsilon)
                    {
                        return true;
                    }
                }
                else if (isVertical && otherIsVertial)
                {
                    if (Mathf.Abs(p1.x - linker.edgePt2.x) < NavGeometry.floatEpsilon)
                    {
                        return true;
                    }
                }
                linker = linker.Next;
            }

            return false;
        }

        /// <summary>
        /// Same cell-center formula as FindCellByIdx, but computed from _cPoint instead of the
        /// stored bottom-left corner.
        /// </summary>
        Vector3 GetCellCenterPos(int row, int col)
        {
            float width = _colNum * _cellSize;
            float height = _rowNum * _cellSize;
            float halfSize = _cellSize * 0.5f;

            var blPos = _cPoint + new Vector3(-width * 0.5f, 0, -height * 0.5f);
            var cellPos = blPos + new Vector3(col * _cellSize + halfSize, 0, row * _cellSize + halfSize);
            return cellPos;
        }

        public float CellSize {
            get {
                return _cellSize;
            }
        }
        // 创建NavPoly对象
        public static NavPoly CreatePolyByPoly(NavPoly poly)
        {
            if (poly.Row <= 0 || poly.Col <= 0)
            {
                return null;
            }
            NavPoly polyTemp = CreateNavPoly();
            polyTemp.InitWithStartPos(poly.Center, poly.Row, poly.Col, poly.CellSize);
            polyTemp.SetFlag(poly.Flag);
            return polyTemp;
        }

        /// <summary>
        /// Builds a poly that spans tl to br, trimmed down to whole cells. For example, tl (0,0,5),
        /// br (3.5,0,0) and cell size 1 give an x length of 3.5, which is cut to 3; the z length
        /// stays 5. That makes 5 rows and 3 columns centered at (1.5,0,2.5). The trim keeps tl
        /// fixed, so any leftover is removed from the right and bottom. Returns null when either
        /// side is shorter than one cell or when br is not to the right of and below tl.
        /// </summary>
        public static NavPoly CreatePolyByRange(Vector3 tl, Vector3 br, float cellSize, int flag)
        {
            float xlenth = br.x - tl.x;
            float zlenth = tl.z - br.z;
            // 非cellsize可以整数的部分自动去掉
            if (System.Math.Abs(xlenth % cellSize) > NavGeometry.floatEpsilon)
            {
                // The cast truncates toward zero, so 3.7 cells becomes 3 cells.
                xlenth = (int)(xlenth / cellSize) * cellSize;
            }
            if (System.Math.Abs(zlenth % cellSize) > NavGeometry.floatEpsilon)
            {
                zlenth = (int)(zlenth / cellSize) * cellSize;
            }

            if (System.Math.Abs(xlenth) < NavGeometry.floatEpsilon || System.Math.Abs(zlenth) < NavGeometry.floatEpsilon)
            {
                return null;
            }
            // RoundToInt absorbs float error left over from the division; a negative length gives
            // a non-positive count, which is rejected below.
            int rowNum = Mathf.RoundToInt(zlenth / cellSize);
            int colNum = Mathf.RoundToInt(xlenth / cellSize);
            if (rowNum <= 0 || colNum <= 0)
            {
                return null;
            }
            var halfExtent = new Vector3(xlenth * 0.5f, 0, -zlenth * 0.5f);
            var poly_center_pos = tl + halfExtent;
            NavPoly poly = CreateNavPoly();
            poly.InitWithStartPos(poly_center_pos, rowNum, colNum, cellSize);
            poly.SetFlag(flag);
            return poly;
        }

        /// <summary>
        /// Merges two polys that share a full edge into one new pooled poly covering both. The
        /// polys must have the same flag and be exactly side by side (same rows, touching left and
        /// right) or stacked (same columns, touching top and bottom). The inputs are neither
        /// changed nor destroyed, and null is returned when no case matches.
        /// </summary>
        public static NavPoly CombinePoly(NavPoly poly1, NavPoly poly2)
        {
            if (poly1._flag != poly2._flag)
            {
                return null;
            }

            if (poly1._rowNum != poly2._rowNum && poly1._colNum != poly2._colNum)
            {
                return null;
            }

            // 左右
            if (poly1._rowNum == poly2._rowNum)
            {
                // 左右相邻
                if (System.Math.Abs(poly1._tlPoint.z - poly2._tlPoint.z) < NavGeometry.floatEpsilon && System.Math.Abs(poly1._brPoint.x - poly2._tlPoint.x) < NavGeometry.floatEpsilon)
                {
                    return CreatePolyByRange(poly1._tlPoint, poly2._brPoint, poly1._cellSize, poly1.Flag);
                }
                else if (System.Math.Abs(poly2._tlPoint.z - poly1._tlPoint.z) < NavGeometry.floatEpsilon && System.Math.Abs(poly2._brPoint.x - poly1._tlPoint.x) < NavGeometry.floatEpsilon)
                {
                    return CreatePolyByRange(poly2._tlPoint, poly1._brPoint, poly1._cellSize, poly1.Flag);
                }
            }

            // Same column count with aligned left edges means equal widths; the upper poly's tl
            // and the lower poly's br bound the result.
            if (poly1._colNum == poly2._colNum)
            {
                // 上下相邻
                if (System.Math.Abs(poly1._tlPoint.x - poly2._tlPoint.x) < NavGeometry.floatEpsilon && System.Math.Abs(poly1._brPoint.z - poly2._tlPoint.z) < NavGeometry.floatEpsilon)
                {
                    return CreatePolyByRange(poly1._tlPoint, poly2._brPoint, poly1._cellSize, poly1.Flag);
                }
                else if (System.Math.Abs(poly2._tlPoint.x - poly1._tlPoint.x) < NavGeometry.floatEpsilon && System.Math.Abs(poly2._brPoint.z - poly1._tlPoint.z) < NavGeometry.floatEpsilon)
                {
                    return CreatePolyByRange(poly2._tlPoint, poly1._brPoint, poly1._cellSize, poly1.Flag);
                }
            }
            return null;
        }

        public Vector3 TopLeft
        {
            get { return _tlPoint; }
        }
        public Vector3 TopRight
        {
            get
            {
                return _trPoint;
            }
        }
        public Vector3 BottomRight
        {
            get
            {
                return _brPoint;
            }
        }
        public Vector3 Center
        {
            get
            {
                return _cPoint;
            }
        }
        public Vector3 BottomLeft
        {
            get
            {
                return _blPoint;
            }
        }
        #endregion

        #region flag配置相关
        /// <summary>
        /// ORs flag into the current bits, or replaces them when cleanFlag is true, and refreshes
        /// the cached configuration from the combined value. For example, _flag 0b01 and flag 0b10
        /// give 0b11, and the configuration is then looked up for 0b11.
        /// </summary>
        public void SetFlag(int flag, bool cleanFlag = false)
        {
            if (cleanFlag)
            {
                _flag = 0;
            }
            _flag |= flag;
            _flagInfo = NavGlobalConfigs.GetFlagInfoByFlag(_flag);
        }
        public int Flag
        {
            get { return _flag; }
        }
        /// <summary>
        /// Only the bits change here; _flagInfo, which CanWalk and CaculatePolyEdge read, is
        /// updated only by SetFlag.
        /// </summary>
        public void ClearFlag(int flag)
        {
            _flag &= ~flag;
        }
        /// <summary>
        /// True for an unflagged poly, or if any bit of flag is set. For example, _flag 0b101
        /// matches flag 0b100 but not 0b010.
        /// </summary>
        public bool IsFlag(int flag)
        {
            return _flag == 0 || (_flag & flag) > 0;
        }
        #endregion

        #region 使用相关
        /// <summary>
        /// Moves the rectangle so that its center is pos, shifting every corner by the same offset.
        /// Moves smaller than epsilon in both x and z are ignored, but when the poly does move, the
        /// y difference is applied as well.
        /// </summary>
        public void UpdatePos(Vector3 pos)
        {
            var diff = pos - _cPoint;
            if (System.Math.Abs(diff.x) < NavGeometry.floatEpsilon && System.Math.Abs(diff.z) < NavGeometry.floatEpsilon)
            {
                return;
            }

            _cPoint = pos;

            _tlPoint += diff;
            _trPoint += diff;
            _brPoint += diff;
            _blPoint += diff;
        }

        /// <summary>
        /// One reusable cell per poly: every FindCellByIdx call returns this same object and
        /// overwrites its center and index. A caller must therefore copy what it needs before the
        /// next lookup, including lookups made through FindCellByPos, GetNearestCellByPos or
        /// GetNearestPoint.
        /// </summary>
        NavCell _findCell = null;
        /// <summary>
        /// Returns null for out-of-range indices. The center is measured from the bottom-left
        /// corner: with bl (-2,0,-1), cell size 1, row 1 and column 2, it is (-2+2+0.5, y,
        /// -1+1+0.5), which is (0.5, y, 0.5).
        /// </summary>
        public NavCell FindCellByIdx(int row, int col)
        {
            if (row < 0 || row >= _rowNum)
            {
                return null;
            }

            if (col < 0 || col >= _colNum)
            {
                return null;
            }

            if (_findCell == null)
            {
                _findCell = new NavCell(_cellSize);
            }

            //将中心点从左下角开始转化到平面中心， y坐标在poly的Bottom上
            var halfCellSize = _cellSize * 0.5f;
            var offset = _blPoint;
            offset.x += col * _cellSize + halfCellSize;
            offset.z += row * _cellSize + halfCellSize;
            _findCell.Center = offset;
            _findCell.SetFieldIdx(row, col);
            return _findCell;
        }

        /// <summary>
        /// Inclusive on all four sides, so points on an edge count as inside. y is ignored.
        /// </summary>
        public bool IsInPoly(Vector3 pos)
        {
            if (pos.x < _tlPoint.x || pos.x > _brPoint.x)
            {
                return false;
            }
            if (pos.z > _tlPoint.z || pos.z < _brPoint.z)
            {
                return false;
            }

            return true;
        }

        // 忽略一个区域，认为被ext膨胀，提高性能使用
        public bool IsInPoly(Vector3 pos, float ext)
        {
            if (pos.x < _tlPoint.x - ext || pos.x > _brPoint.x + ext)
            {
                return false;
            }
            if (pos.z > _tlPoint.z + ext || pos.z < _brPoint.z - ext)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// First rejects segments whose bounding box misses the rectangle, including boxes that
        /// only touch it at an edge. It then reports whether the segment crosses any of the four
        /// sides, as decided by NavGeometry.Line.IsTwoLineIntersect.
        /// </summary>
        public bool IsIntersectWithSegment(Vector3 st, Vector3 ed)
        {
            Vector3 tl = new Vector3(Mathf.Min(st.x, ed.x), 0, Mathf.Max(st.z, ed.z));
            Vector3 br = new Vector3(Mathf.Max(st.x, ed.x), 0, Mathf.Min(st.z, ed.z));
            if (!IsIntersectFieldIncludeEdgeOverlapping(tl, br))
            {
                return false;
            }

            return NavGeometry.Line.IsTwoLineIntersect(st, ed, _tlPoint, _blPoint)
            || NavGeometry.Line.IsTwoLineIntersect(st, ed, _tlPoint, _trPoint)
            || NavGeometry.Line.IsTwoLineIntersect(st, ed, _brPoint, _trPoint)
            || NavGeometry.Line.IsTwoLineIntersect(st, ed, _brPoint, _blPoint);
        }

        /// <summary>
        /// Same test as the overload above, but intersectPt also receives the crossing nearest st,
        /// found by comparing squared distances. A sqrDis of -1 marks that no crossing has been
        /// found yet. When nothing crosses, the method returns false and intersectPt stays (0,0,0).
        /// </summary>
        public bool IsIntersectWithSegment(Vector3 st, Vector3 ed, out Vector3 intersectPt)
        {
            intersectPt = Vector3.zero;
            Vector3 tlPt = new Vector3(Mathf.Min(st.x, ed.x), 0, Mathf.Max(st.z, ed.z));
            Vector3 brPt = new Vector3(Mathf.Max(st.x, ed.x), 0, Mathf.Min(st.z, ed.z));
            if (!IsIntersectFieldIncludeEdgeOverlapping(tlPt, brPt))
            {
                return false;
            }

            float sqrDis = -1f;
            if (NavGeometry.Line.IsTwoLineIntersect(st, ed, _tlPoint, _blPoint))
            {
                intersectPt = NavGeometry.Line.GetLineIntersectionPt(st, ed, _tlPoint, _blPoint);

                sqrDis = (intersectPt - st).sqrMagnitude;

            }
            if (NavGeometry.Line.IsTwoLineIntersect(st, ed, _tlPoint, _trPoint))
            {
                var pt = NavGeometry.Line.GetLineIntersectionPt(st, ed, _tlPoint, _trPoint);
                float sqr2 = (pt - st).sqrMagnitude;
                if (sqrDis < 0f || sqrDis > sqr2)
                {
                    intersectPt = pt;
                    sqrDis = sqr2;
                }
            }
            if (NavGeometry.Line.IsTwoLineIntersect(st, ed, _brPoint, _trPoint))
            {
                var pt = NavGeometry.Line.GetLineIntersectionPt(st, ed, _brPoint, _trPoint);
                float sqr2 = (pt - st).sqrMagnitude;
                if (sqrDis < 0f || sqrDis > sqr2)
                {
                    intersectPt = pt;
                    sqrDis = sqr2;
                }
            }
            if (NavGeometry.Line.IsTwoLineIntersect(st, ed, _brPoint, _blPoint))
            {
                var pt = NavGeometry.Line.GetLineIntersectionPt(st, ed, _brPoint, _blPoint);
                float sqr2 = (pt - st).sqrMagnitude;
                if (sqrDis < 0f || sqrDis > sqr2)
                {
                    intersectPt = pt;
                    sqrDis = sqr2;
                }
            }

            return sqrDis >= 0f;
        }
        /// <summary>
        /// Strict overlap: polys that only share an edge or a corner are not counted as
        /// intersecting.
        /// </summary>
        public bool IsIntersectPoly(NavPoly poly)
        {
            if (_tlPoint.x >= poly._brPoint.x || _brPoint.x <= poly._tlPoint.x)
            {
                return false;
            }
            if (_tlPoint.z <= poly._brPoint.z || _brPoint.z >= poly._tlPoint.z)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same strict test against a rectangle given by its tl and br corners.
        /// </summary>
        public bool IsIntersectField(Vector3 tl, Vector3 br)
        {
            if (_tlPoint.x >= br.x || _brPoint.x <= tl.x)
            {
                return false;
            }
            if (_tlPoint.z <= br.z || _brPoint.z >= tl.z)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inclusive version, so a rectangle that only touches an edge or corner still counts as
        /// intersecting; IsIntersectWithSegment depends on this for axis-aligned segments, whose
        /// bounding box has zero width.
        /// </summary>
        public bool IsIntersectFieldIncludeEdgeOverlapping(Vector3 tl, Vector3 br)
        {
            if (_tlPoint.x > br.x || _brPoint.x < tl.x)
            {
                return false;
            }
            if (_tlPoint.z < br.z || _brPoint.z > tl.z)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The tests run from cheapest to most costly. The second test, which checks whether the
        /// poly's center lies inside the circle, catches a circle that wholly contains the poly,
        /// because then no side crosses the circle's boundary. The crossing points from
        /// IntrSegment2Circle2 are not used.
        /// </summary>
        public bool IsIntersectCircular(Vector3 center, float radius)
        {
            if (IsInPoly(center))
            {
                return true;
            }
            float sqrRadiu = radius * radius;

            if ((_cPoint - center).sqrMagnitude <= sqrRadiu)
            {
                return true;
            }
            Vector3[] outPts;
            if (NavGeometry.IntrSegment2Circle2(_tlPoint, _trPoint, center, radius, out outPts))
            {
                return true;
            }

            if (NavGeometry.IntrSegment2Circle2(_tlPoint, _blPoint, center, radius, out outPts))
            {
                return true;
            }
            if (NavGeometry.IntrSegment2Circle2(_blPoint, _brPoint, center, radius, out outPts))
            {
                return true;
            }
            if (NavGeometry.IntrSegment2Circle2(_trPoint, _brPoint, center, radius, out outPts))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tests the square that bounds the circle, so corners of that square can report a hit the
        /// exact test would reject. Touching only at an edge does not count.
        /// </summary>
        public bool IsIntersectCircularFast(Vector3 center, float radius)
        {
            var tl = center;
            tl.x -= radius;
            tl.z += radius;

            var br = center;
            br.x += radius;
            br.z -= radius;
            return IsIntersectField(tl, br);
        }

        /// <summary>
        /// Intersects the poly with the square inscribed in the circle, since 0.707 is about
        /// 1/sqrt(2). A radius of 10 gives a half-side of 7.07. Every point of the returned region
        /// lies within the circle, but parts of the circle outside that square are left out.
        /// </summary>
        public bool GetIntersectCircularField(Vector3 center, float radius, out Vector3 tl, out Vector3 br)
        {
            radius = 0.707f * radius;
            var _tl = center;
            _tl.x -= radius;
            _tl.z += radius;

            var _br = center;
            _br.x += radius;
            _br.z -= radius;
            return GetIntersectField(_tl, _br, out tl, out br);
        }

        public bool IsContainPoly(NavPoly poly)
        {
            return IsContainPoly(poly._tlPoint, poly._brPoint);
        }

        /// <summary>
        /// Inclusive: a region equal to this poly, or touching its edges from inside, is contained.
        /// </summary>
        public bool IsContainPoly(Vector3 tl, Vector3 br)
        {
            if (_tlPoint.x > tl.x || _brPoint.x < br.x)
            {
                return false;
            }
            if (_tlPoint.z < tl.z || _brPoint.z > br.z)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Polys without flag configuration are walkable by default.
        /// </summary>
        public bool CanWalk()
        {
            if (_flagInfo == null)
            {
                return true;
            }
            return _flagInfo.canWalk;
        }



        /// <summary>
        /// Builds the NavEdge along which this poly and p2 touch, or returns null if they do not
        /// touch. Vertical contact is tried first: the x values must meet, and the z ranges must
        /// overlap, with touching ends allowed. The edge spans the shared part of the z ranges. For
        /// example, this poly from (0,4) to (2,0) and p2 from (2,3) to (5,-1) in x,z share x 2, and
        /// the edge runs from z 3 down to z 0. If only a corner is shared, the edge has zero
        /// length.
        /// </summary>
        public NavEdge CaculatePolyEdge(NavPoly p2)
        {
            FieldFlagInfo flagInfo = _flagInfo;
            FieldFlagInfo flagInfo2 = p2._flagInfo;

            NavPoly poly1 = this;
            if (System.Math.Abs(poly1._tlPoint.x - p2._brPoint.x) < NavGeometry.floatEpsilon || System.Math.Abs(poly1._brPoint.x - p2._tlPoint.x) < NavGeometry.floatEpsilon)
            {
                // 不能开区间，z小于即不挨在一起 
                if (poly1._tlPoint.z >= p2._brPoint.z && p2._tlPoint.z >= poly1._brPoint.z)
                {
                    var tt = Vector3.zero;
                    var bb = Vector3.zero;
                    if (System.Math.Abs(poly1._tlPoint.x - p2._brPoint.x) < NavGeometry.floatEpsilon)
                    {
                        tt.x = bb.x = poly1._tlPoint.x;
                    }
                    else
                    {
                        tt.x = bb.x = poly1._brPoint.x;
                    }

                    tt.z = poly1._tlPoint.z > p2._tlPoint.z ? p2._tlPoint.z : poly1._tlPoint.z;
                    bb.z = poly1._brPoint.z > p2._brPoint.z ? poly1._brPoint.z : p2._brPoint.z;
                    // Each side's cost defaults to 1 when its poly has no flag configuration.
                    float cost = 1f;
                    if (flagInfo != null)
                    {
                        cost = flagInfo.cost;
                    }

                    float cost2 = 1f;
                    if (flagInfo2 != null)
                    {
                        cost2 = flagInfo2.cost;
                    }
                    NavEdge poly = NavEdge.CreateNavEdge(tt, bb, poly1, p2, cost, cost2);
                    return poly;
                }
            }

            // Reached when there is no vertical contact, or when the x values meet but the z
            // ranges are apart; the same steps then run with the axes swapped.
            if (System.Math.Abs(poly1._tlPoint.z - p2._brPoint.z) < NavGeometry.floatEpsilon || System.Math.Abs(poly1._brPoint.z - p2._tlPoint.z) < NavGeometry.floatEpsilon)
            {
                // 不能开区间，x小于即不挨在一起
                if (poly1._tlPoint.x > p2._brPoint.x || p2._tlPoint.x > poly1._brPoint.x)
                {
                    return null;
                }

                var tt = Vector3.zero;
                var bb = Vector3.zero;
                if (System.Math.Abs(poly1._tlPoint.z - p2._brPoint.z) < NavGeometry.floatEpsilon)
                {
                    tt.z = bb.z = poly1._tlPoint.z;
                }
                else
                {
                    tt.z = bb.z = poly1._brPoint.z;
                }

                // The shared x span runs from the larger left edge to the smaller right edge.
                tt.x = poly1._tlPoint.x < p2._tlPoint.x ? p2._tlPoint.x : poly1._tlPoint.x;
                bb.x = poly1._brPoint.x < p2._brPoint.x ? poly1._brPoint.x : p2._brPoint.x;
                float cost = 1f;
                if (flagInfo != null)
                {
                    cost = flagInfo.cost;
                }

                float cost2 = 1f;
                if (flagInfo2 != null)
                {
                    cost2 = flagInfo2.cost;
                }
                NavEdge poly = NavEdge.CreateNavEdge(tt, bb, poly1, p2, cost, cost2);
                return poly;
            }

            return null;
        }

        /// <summary>
        /// Unlike CaculatePolyEdge, this needs strict overlap along the shared side, so polys
        /// touching only at a corner give Empty. The result says where p2 lies: Left means p2's
        /// right edge is this poly's left edge, and Top means p2 sits on this poly's top edge.
        /// </summary>
        public NeighbourType IsNeighbour(NavPoly p2)
        {
            NavPoly p1 = this;
            if (p1._tlPoint.z <= p2._brPoint.z || p2._tlPoint.z <= p1._brPoint.z)
            {

            }
            else
            {
                if (System.Math.Abs(p1._tlPoint.x - p2._brPoint.x) < NavGeometry.floatEpsilon) return NeighbourType.Left;
                else if (System.Math.Abs(p1._brPoint.x - p2._tlPoint.x) < NavGeometry.floatEpsilon) return NeighbourType.Right;
            }

            if (p1._tlPoint.x >= p2._brPoint.x || p2._tlPoint.x >= p1._brPoint.x)
            {
            }
            else
            {
                if (System.Math.Abs(p1._tlPoint.z - p2._brPoint.z) < NavGeometry.floatEpsilon) return NeighbourType.Top;
                else if (System.Math.Abs(p1._brPoint.z - p2._tlPoint.z) < NavGeometry.floatEpsilon) return NeighbourType.Bottom;
            }
            return NeighbourType.Empty;

        }

        /// <summary>
        /// For polys stacked on z whose x ranges overlap strictly, adds x cut positions: p2's left
        /// edge when it lies right of this poly's left edge, and this poly's right edge when p2
        /// extends further right. Values are added only if not already present by exact float
        /// comparison. The list is not sorted here.
        /// </summary>
        public void GetEdgeIntersectXUnsafe(NavPoly p2, List<float> outList)
        {
            NavPoly p1 = this;
            if (System.Math.Abs(p1._tlPoint.z - p2._brPoint.z) < NavGeometry.floatEpsilon || System.Math.Abs(p1._brPoint.z - p2._tlPoint.z) < NavGeometry.floatEpsilon)
            {
                if (!(p1._tlPoint.x >= p2._brPoint.x || p2._tlPoint.x >= p1._brPoint.x))
                {
                    if (p1._tlPoint.x < p2._tlPoint.x && !outList.Contains(p2._tlPoint.x)) outList.Add(p2._tlPoint.x);
                    if (p1._brPoint.x < p2._brPoint.x && !outList.Contains(p1._brPoint.x)) outList.Add(p1._brPoint.x);
                }
            }
        }

        /// <summary>
        /// Same as the x version with the axes swapped, for polys side by side on x: adds p2's top
        /// edge when it lies below this poly's top, and this poly's bottom edge when p2 extends
        /// further down.
        /// </summary>
        public void GetEdgeIntersectZUnsafe(NavPoly p2, List<float> outList)
        {
            NavPoly p1 = this;
            if (System.Math.Abs(p1._tlPoint.x - p2._brPoint.x) < NavGeometry.floatEpsilon || System.Math.Abs(p1._brPoint.x - p2._tlPoint.x) < NavGeometry.floatEpsilon)
            {
                if (!(p1._tlPoint.z <= p2._brPoint.z || p2._tlPoint.z <= p1._brPoint.z))
                {
                    if (p1._tlPoint.z > p2._tlPoint.z && !outList.Contains(p2._tlPoint.z)) outList.Add(p2._tlPoint.z);
                    if (p1._brPoint.z > p2._brPoint.z && !outList.Contains(p1._brPoint.z)) outList.Add(p1._brPoint.z);
                }
            }
        }

        /// <summary>
        /// Splits this poly at the given x values into new pooled polys with the same cell size and
        /// flag, and adds them to polys. Values outside the open x range are skipped. The pieces
        /// follow the list order, so the list should be ascending: x from 0 to 6 cut at {2,4} gives
        /// 0-2, 2-4 and 4-6. If no value cuts, this poly itself is added once; if it is split, the
        /// original is neither added nor destroyed.
        /// </summary>
        public void SeperateByXLines(List<float> xList, List<NavPoly> polys)
        {
            float lowX = _tlPoint.x;
            bool success = false;
            foreach (var x in xList)
            {
                if (x <= _tlPoint.x || x >= _brPoint.x)
                {
                    continue;
                }
                success = true;
                var tl = new Vector3(lowX, 0, _tlPoint.z);
                var br = new Vector3(x, 0, _brPoint.z);
                polys.Add(CreatePolyByRange(tl, br, _cellSize, _flag));
                lowX = x;
            }

            if (!success)
            {
                if (!polys.Contains(this)) polys.Add(this);
            }
            else
            {
                var tl = new Vector3(lowX, 0, _tlPoint.z);
                var br = new Vector3(_brPoint.x, 0, _brPoint.z);
                polys.Add(CreatePolyByRange(tl, br, _cellSize, _flag));
            }
        }

        /// <summary>
        /// Same as SeperateByXLines along z, cutting upward from the bottom edge, so zList should
        /// be ascending. For example, z from -1 to 3 cut at {0,2} gives -1 to 0, 0 to 2 and 2 to 3.
        /// </summary>
        public void SeperateByZLines(List<float> zList, List<NavPoly> polys)
        {
            float lowZ = _brPoint.z;
            bool success = false;
            foreach (var z in zList)
            {
                if (z <= _brPoint.z || z >= _tlPoint.z)
                {
                    continue;
                }
                success = true;

                var tl = new Vector3(_tlPoint.x, 0, z);
                var br = new Vector3(_brPoint.x, 0, lowZ);
                polys.Add(CreatePolyByRange(tl, br, _cellSize, _flag));
                lowZ = z;
            }

            if (!success)
            {
                if (!polys.Contains(this)) polys.Add(this);
            }
            else
            {
                var tl = new Vector3(_tlPoint.x, 0, _tlPoint.z);
                var br = new Vector3(_brPoint.x, 0, lowZ);
                polys.Add(CreatePolyByRange(tl, br, _cellSize, _flag));
            }
        }

        /// <summary>
        /// Clips the rectangle otherTl to otherBr against this poly, one axis at a time, and
        /// returns the overlap. For example, this poly from x 0 to 10 and another from x 5 to 15
        /// give x 5 to 10. Returns false, with both outputs at zero, when the overlap is only an
        /// edge or nothing. The outputs' y values stay 0 unless the other rectangle is fully
        /// contained, in which case its corners are passed through unchanged.
        /// </summary>
        public bool GetIntersectField(Vector3 otherTl, Vector3 otherBr, out Vector3 tl, out Vector3 br)
        {
            tl = br = Vector3.zero;
            if (!IsIntersectField(otherTl, otherBr))
            {
                return false;
            }

            if (IsContainPoly(otherTl, otherBr))
            {
                tl = otherTl;
                br = otherBr;
                return true;
            }

            if (otherTl.x >= _tlPoint.x && otherTl.x <= _brPoint.x)
            {
                tl.x = otherTl.x;

                if (otherBr.x >= _tlPoint.x && otherBr.x <= _brPoint.x)
                {
                    br.x = otherBr.x;
                }
                else
                {
                    br.x = _brPoint.x;
                }
            }
            else
            {
                tl.x = _tlPoint.x;
                if (otherBr.x >= _tlPoint.x && otherBr.x <= _brPoint.x)
                {
                    br.x = otherBr.x;
                }
                else
                {
                    br.x = _brPoint.x;
                }
            }

            if (otherTl.z >= _brPoint.z && otherTl.z <= _tlPoint.z)
            {
                tl.z = otherTl.z;

                if (otherBr.z >= _brPoint.z && otherBr.z <= _tlPoint.z)
                {
                    br.z = otherBr.z;
                }
                else
                {
                    br.z = _brPoint.z;
                }
            }
            else
            {
                tl.z = _tlPoint.z;
                if (otherBr.z >= _brPoint.z && otherBr.z <= _tlPoint.z)
                {
                    br.z = otherBr.z;
                }
                else
                {
                    br.z = _brPoint.z;
                }
            }

            return true;
        }


        /// <summary>
        /// 求两者交，相交时才返回
        /// </summary>
        /// <param name="poly"></param>
        /// <returns></returns>
        public NavPoly GetIntersectPoly(NavPoly poly)
        {
            Vector3 tl = new Vector3();
            Vector3 br = new Vector3();
            if (GetIntersectField(poly._tlPoint, poly._brPoint, out tl, out br))
            {
                // The result always takes this poly's cell size and flag 0, and is trimmed to
                // whole cells by CreatePolyByRange, so an overlap narrower than one cell yields
                // null.
                return CreatePolyByRange(tl, br, _cellSize, 0);
            }

            return null;
        }

        /// <summary>
        /// Maps a point inside the rectangle to its cell. A point exactly on a grid line goes to
        /// the lower or left cell; this also keeps the top and right edges in range. For example,
        /// with cell size 1 and 2 rows, a z offset of 2.0 gives row 2, which is moved back to row
        /// 1. The returned cell is the shared _findCell.
        /// </summary>
        public NavCell FindCellByPos(Vector3 pos)
        {
            if (!IsInPoly(pos))
            {
                return null;
            }
            var topLeftPos = pos - _blPoint;
            float rowF = topLeftPos.z / _cellSize;
            int row = Mathf.FloorToInt(rowF);
            if (row > 0 && Mathf.Abs(topLeftPos.z - row * _cellSize) < NavGeometry.floatEpsilon)
            {
                row -= 1;
            }
            rowF = topLeftPos.x / _cellSize;
            int col = Mathf.FloorToInt(rowF);
            if (col > 0 && Mathf.Abs(topLeftPos.x - col * _cellSize) < NavGeometry.floatEpsilon)
            {
                col -= 1;
            }
            return FindCellByIdx(row, col);
        }



        /// <summary>
        /// Uses the same index math as FindCellByPos, but clamps row and column into the grid
        /// instead of rejecting outside points. A point far to the right therefore lands in column
        /// _colNum - 1 of the nearest row.
        /// </summary>
        public NavCell GetNearestCellByPos(Vector3 pos)
        {
            var topLeftPos = pos - _blPoint;
            float rowF = topLeftPos.z / _cellSize;
            int row = Mathf.FloorToInt(rowF);
            if (row > 0 && Mathf.Abs(topLeftPos.z - row * _cellSize) < NavGeometry.floatEpsilon)
            {
                row -= 1;
            }
            rowF = topLeftPos.x / _cellSize;
            int col = Mathf.FloorToInt(rowF);
            if (col > 0 && Mathf.Abs(topLeftPos.x - col * _cellSize) < NavGeometry.floatEpsilon)
            {
                col -= 1;
            }
            row = Mathf.Min(row, _rowNum - 1);
            row = Mathf.Max(0, row);
            col = Mathf.Min(col, _colNum - 1);
            col = Mathf.Max(0, col);
            return FindCellByIdx(row, col);
        }

        /// <summary>
        /// Points inside are returned as they are; otherwise the clamped nearest cell supplies the
        /// point through NearestPoint.
        /// </summary>
        public Vector3 GetNearestPoint(Vector3 pos)
        {
            if (IsInPoly(pos))
            {
                return pos;
            }
            var cell = GetNearestCellByPos(pos);
            var result = cell.NearestPoint(pos);
            return result;
        }

        /// <summary>
        /// For a point inside, picks the side with the smallest squared distance from
        /// GetSqrDistOnLine and returns the closest point on that side. For a point outside, it
        /// uses the first side crossed by the segment from the center to pos. If no side is found,
        /// pos is returned as it is.
        /// </summary>
        public Vector3 GetEdgePoint(Vector3 pos)
        {
            if (IsInPoly(pos))
            {
                float disT = NavGeometry.Line.GetSqrDistOnLine(_tlPoint, _trPoint, pos);
                float minT = disT;
                var pt1 = _tlPoint;
                var pt2 = _trPoint;

                float disL = NavGeometry.Line.GetSqrDistOnLine(_tlPoint, _blPoint, pos);
                if (minT > disL)
                {
                    minT = disL;
                    pt1 = _tlPoint;
                    pt2 = _blPoint;
                }

                float disR = NavGeometry.Line.GetSqrDistOnLine(_brPoint, _blPoint, pos);
                if (minT > disR)
                {
                    minT = disR;
                    pt1 = _brPoint;
                    pt2 = _blPoint;
                }

                float disB = NavGeometry.Line.GetSqrDistOnLine(_brPoint, _trPoint, pos);
                if (minT > disB)
                {
                    pt1 = _brPoint;
                    pt2 = _trPoint;
                }

                return NavGeometry.Line.GetClosestPtOnLine(pt1, pt2, pos);
            }

            var cPt = Center;
            if (NavGeometry.Line.IsTwoLineIntersect(cPt, pos, _tlPoint, _trPoint))
            {
                return NavGeometry.Line.GetClosestPtOnLine(_tlPoint, _trPoint, pos);
            }
            if (NavGeometry.Line.IsTwoLineIntersect(cPt, pos, _tlPoint, _blPoint))
            {
                return NavGeometry.Line.GetClosestPtOnLine(_tlPoint, _blPoint, pos);
            }
            if (NavGeometry.Line.IsTwoLineIntersect(cPt, pos, _brPoint, _blPoint))
            {
                return NavGeometry.Line.GetClosestPtOnLine(_brPoint, _blPoint, pos);
            }

            if (NavGeometry.Line.IsTwoLineIntersect(cPt, pos, _brPoint, _trPoint))
            {
                return NavGeometry.Line.GetClosestPtOnLine(_brPoint, _trPoint, pos);
            }


            return pos;
        }

        public Vector3 GetEdgePoint(Vector3 pos, float ext)
        {
            // Pushes the edge point ext further out along the direction from the center; if that
            // point is the center itself, the direction normalizes to zero and no shift is
            // applied.
            Vector3 point = GetEdgePoint(pos);
            point += (point - _cPoint).normalized * ext;
            return point;
        }

        /// <summary>
        /// For a point outside, returns the two corners of the first side crossed by the segment
        /// from the center to pos, checking top, left, bottom and then right. A point inside,
        /// including one on an edge, gives false with both outputs set to pos.
        /// </summary>
        public bool GetIntersectEdge(Vector3 pos, out Vector3 p1, out Vector3 p2)
        {
            p1 = pos;
            p2 = pos;
            if (IsInPoly(pos))
            {
                return false;
            }

            var cPt = Center;
            if (NavGeometry.Line.IsTwoLineIntersect(cPt, pos, _tlPoint, _trPoint))
            {
                p1 = _tlPoint;
                p2 = _trPoint;
                return true;
            }
            if (NavGeometry.Line.IsTwoLineIntersect(cPt, pos, _tlPoint, _blPoint))
            {
                p1 = _tlPoint;
                p2 = _blPoint;
                return true;
            }
            if (NavGeometry.Line.IsTwoLineIntersect(cPt, pos, _brPoint, _blPoint))
            {
                p1 = _brPoint;
                p2 = _blPoint;
                return true;
            }

            if (NavGeometry.Line.IsTwoLineIntersect(cPt, pos, _brPoint, _trPoint))
            {
                p1 = _brPoint;
                p2 = _trPoint;
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Side of another poly returned by IsNeighbour; Empty means there is no shared edge with
        /// strict overlap.
        /// </summary>
        public enum NeighbourType
        {
            Empty = 0,
            Left = 1,
            Right = 2,
            Top = 3,
            Bottom = 4,
            Max = 5,
        }
    }
}
