/*
 * Turns start and end positions into waypoints on a nav mesh, using one query object shared by all
 * agents, then steps a moving position along those waypoints. Every FindPath variant writes only
 * the scratch lists. ProcessFindPathRequest copies a successful result into the committed lists
 * that NextPoint, CurPathPoint and NextPathPoint read, so the usual order is FindPathSafely, then
 * ProcessFindPathRequest, then the movement calls. The cursor _currentTargetIdx is -1 when there
 * is nothing to follow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Navigation.Detour;

namespace Navigation.Agent
{
    /*
        普通查找路径(FindPath)返回值表示找到path信息
        
        安全查找路径(FindPathSafely)非阻塞
        call back: 是否找到路径

        NextPoint 下一个点

        CurPathPoint 当前运动的路点信息

        static Clean()
     */
    internal class NavAgent
    {
        /// <summary>
        /// Output of the movement methods: a position, plus the polygon flag stored with the
        /// waypoint it relates to.
        /// </summary>
        public class Point
        {
            public Vector3 pos;
            public int flag;
        }
        public delegate void FindPathCallBack(bool r);

        /// <summary>
        /// Holds one deferred FindPathSafely call until ProcessFindPathRequest runs it with the
        /// same arguments.
        /// </summary>
        public class FindPathRequestInfo
        {
            public Vector3 start;
            public Vector3 end;
            public int includeFlags;
            public int excludeFlags;
            public bool bFly;
            public FindPathCallBack findPathCallBack;
            public FindPathRequestInfo(Vector3 start, Vector3 end, int includeFlags, int excludeFlags, bool bFly, FindPathCallBack findPathCallBack)
            {
                this.start = start;
                this.end = end;
                this.includeFlags = includeFlags;
                this.excludeFlags = excludeFlags;
                this.bFly = bFly;
                this.findPathCallBack = findPathCallBack;
            }
        }

        /// <summary>
        /// Static, so all agents share one query, including its node pool and the radius last
        /// written to it.
        /// </summary>
        static DtNavMeshQuery _navMeshQuery = null;

        private FindPathRequestInfo _findPathRequest = null;

        /// <summary>
        /// Written into the shared query before each mesh search, because another agent may have
        /// changed the query's radius in between.
        /// </summary>
        readonly float _radius;

        readonly List<NavPoly> _path = new List<NavPoly>();
        readonly DtQueryFilter _filter = new DtQueryFilter();
        /// <summary>
        /// Committed waypoints read by the movement methods; only ProcessFindPathRequest writes
        /// them.
        /// </summary>
        readonly List<Vector3> _pathPts = new List<Vector3>();//寻路算法运算出来的导航点
        readonly List<int> _pathPtFlags = new List<int>();//寻路算法运算出来的导航点
        /// <summary>
        /// Scratch output of the FindPath variants, copied to the committed lists only after a
        /// successful search.
        /// </summary>
        readonly List<Vector3> _pathPtsTmp = new List<Vector3>();//寻路算法运算出来的导航点
        readonly List<int> _pathPtFlagsTmp = new List<int>();//寻路算法运算出来的导航点

        /// <summary>
        /// Index into _pathPts of the waypoint being approached; -1 means there is no path. A
        /// commit sets it to 1 because index 0 is the start point itself.
        /// </summary>
        private int _currentTargetIdx = -1;


        /// <summary>
        /// Only the first agent constructed after Clean builds the shared query, so that agent's
        /// navMesh is used until Clean runs again.
        /// </summary>
        public NavAgent(NavMesh navMesh, float radius)
        {
            _radius = radius;

            if (_navMeshQuery == null)
            {
                _navMeshQuery = new DtNavMeshQuery(navMesh);
            }
        }

        /// <summary>
        /// Resets all static navigation state: the shared query and the NavPoly, DtLinker and
        /// NavEdge pools. Call it only when no existing agent will query again before a new agent
        /// is constructed.
        /// </summary>
        public static void Clean()
        {
            _navMeshQuery = null;
            NavPoly.Clean();
            DtLinker.Clean();
            NavEdge.Clean();
        }

        public DtNavMeshQuery navMeshQuery
        {
            get
            {
                return _navMeshQuery;
            }
        }

        public void FindNearestPoly(Vector3 pos, int flag, out Vector3 nearestPt, out NavPoly findPoly)
        {
            _navMeshQuery.FindNearestPoly(pos, flag, out nearestPt, out findPoly);
        }

        /// <summary>
        /// Synchronous search that fills only the scratch lists and leaves the walked path and
        /// cursor untouched. Flying gives a straight two-point line with flags 0. The start is
        /// snapped to the nearest flagged polygon, but the end must lie inside one, because
        /// FindPoly has no nearest fallback. maxPathLength is passed on as a cap on expanded nodes,
        /// not a distance.
        /// </summary>
        public bool FindPath(Vector3 start, Vector3 end, int includeFlags, float maxPathLength = -1, int excludeFlags = 0, bool bFly = false)
        {
            if (bFly)
            {
                _pathPtsTmp.Clear();
                _pathPtFlagsTmp.Clear();

                _pathPtsTmp.Add(start);
                _pathPtsTmp.Add(end);

                _pathPtFlagsTmp.Add(0);
                _pathPtFlagsTmp.Add(0);

                return true;
            }

            NavPoly startPoly;

            _navMeshQuery.FindNearestPoly(start, includeFlags, out start, out startPoly);
            if (startPoly == null)
            {
                DebugLog.LogError("Not find start poly " + start
                                  + ", " + includeFlags);
                return false;
            }

            NavPoly endPoly;
            _navMeshQuery.FindPoly(end, includeFlags, out end, out endPoly);
            if (endPoly == null)
            {
                DebugLog.LogError("Not find end poly" + end
                                  + ", " + includeFlags);
                return false;
            }

            return FindPath(start, end, startPoly, endPoly, includeFlags, maxPathLength, excludeFlags);
        }

        /// <summary>
        /// Variant used for queued requests. Both ends are snapped with FindNearestPoly, so an end
        /// off the mesh still gets a path to the nearest flagged polygon, and no node cap is passed
        /// on.
        /// </summary>
        private bool FindPath2(Vector3 start, Vector3 end, int includeFlags, int excludeFlags = 0, bool bFly = false)
        {
            if (bFly)
            {
                _pathPtsTmp.Clear();
                _pathPtFlagsTmp.Clear();

                _pathPtsTmp.Add(start);
                _pathPtsTmp.Add(end);

                _pathPtFlagsTmp.Add(0);
                _pathPtFlagsTmp.Add(0);

                _currentTargetIdx = 1;
                return true;
            }

            NavPoly startPoly;

            _navMeshQuery.FindNearestPoly(start, includeFlags, out start, out startPoly);
            if (startPoly == null)
            {
                DebugLog.LogError("Not find start poly " + start
                                  + ", " + includeFlags);
                return false;
            }

            NavPoly endPoly;
            _navMeshQuery.FindNearestPoly(end, includeFlags, out end, out endPoly);
            if (endPoly == null)
            {
                DebugLog.LogError("Not find end poly" + end
                                  + ", " + includeFlags);
                return false;
            }

            return FindPath(start, end, startPoly, endPoly, includeFlags, -1, excludeFlags);
        }

        /// <summary>
        /// Returns false until the level's nav mesh reports its separation polygons complete; this
        /// applies even to flying requests, because that check comes first. On success the corridor
        /// is in _path, and GetPathPoints turns it into the scratch waypoints.
        /// </summary>
        public bool FindPath(Vector3 start, Vector3 end,NavPoly startPoly, NavPoly endPoly, int includeFlags, float maxPathLength = -1, int excludeFlags = 0, bool bFly = false)
        {
            if (!Level.Instance.gameScene.GetNavMesh().IsSeparationPolyComplete())
            {
                return false;
            }

            if (bFly)
            {
                _pathPtsTmp.Clear();
                _pathPtFlagsTmp.Clear();

                _pathPtsTmp.Add(start);
                _pathPtsTmp.Add(end);

                _pathPtFlagsTmp.Add(0);
                _pathPtFlagsTmp.Add(0);

                return true;
            }

            // The filter and the static query's radius are shared between calls, so both are set
            // for this agent on every search.
            _filter.SetFlags(includeFlags, excludeFlags);
            _navMeshQuery.radius = _radius;

            bool r = _navMeshQuery.FindPath(startPoly, endPoly, start, end, _filter, _path, maxPathLength);
            // The scratch lists are cleared only when a corridor was found, so a failed search
            // keeps the previous scratch path.
            if (r)
            {
                _pathPtsTmp.Clear();
                _pathPtFlagsTmp.Clear();
                r = _navMeshQuery.GetPathPoints(start, end, _path, _pathPtsTmp, _pathPtFlagsTmp);
            }

            return r;
        }

        public bool FindIntersectPoly(Vector3 start, Vector3 end, int includeFlags, int excludeFlags, out NavPoly blockPoly)
        {
            return _navMeshQuery.NavMesh.IntersectByBlockField(start, end, includeFlags, out blockPoly);
        }

        #region 调用外部接口寻  路的流程
        /// <summary>
        /// 调用过程中，调用方不可修改_pathPts，NextPoint,CurPathPoint
        /// 如果找到路径了，在赋值
        /// </summary>
        /// <param name="findPathCallBack">Find path call back.</param>
        /// <param name="start">Start.</param>
        /// <param name="end">End.</param>
        /// <param name="includeFlags">Include flags.</param>
        /// <param name="excludeFlags">Exclude flags.</param>
        /// <param name="bFly">If set to <c>true</c> b fly.</param>
        public void FindPathSafely(FindPathCallBack findPathCallBack, Vector3 start, Vector3 end, int includeFlags, int excludeFlags = 0, bool bFly = false)
        {
            // A null callback drops the request, since its result could not be delivered.
            if (findPathCallBack == null)
                return;
            // Only one request is held; calling again before processing replaces it, and the
            // earlier callback never fires.
            _findPathRequest = new FindPathRequestInfo(start, end, includeFlags, excludeFlags, bFly, findPathCallBack);
        }

        /// <summary>
        /// Runs the pending request. On success it commits the waypoints and flags and sets the
        /// cursor to 1; on failure the committed path and cursor stay as they were. The callback
        /// runs after the commit, so it can already read the new path.
        /// </summary>
        public void ProcessFindPathRequest()
        {
            if (_findPathRequest != null)
            {
                bool r = FindPath2(_findPathRequest.start, _findPathRequest.end, _findPathRequest.includeFlags, _findPathRequest.excludeFlags, _findPathRequest.bFly);
                if (r)
                {
                    _pathPts.Clear();
                    _pathPts.AddRange(_pathPtsTmp);

                    _pathPtFlags.Clear();
                    _pathPtFlags.AddRange(_pathPtFlagsTmp);
                    _currentTargetIdx = 1;
                }
                _findPathRequest.findPathCallBack.Invoke(r);
                _findPathRequest = null;
            }
        }

        /// <summary>
        /// Sums the scratch path, meaning the last FindPath result rather than the committed one.
        /// Points (0,0,0), (3,0,4), (3,0,10) give 5 + 6 = 11; fewer than two points give 0.
        /// </summary>
        public float GetPathTotalLength()
        {
            float l = 0;
            for (int i = 0; i < _pathPtsTmp.Count - 1; i++)
            {
                Vector3 p = _pathPtsTmp[i];
                Vector3 pl = _pathPtsTmp[i + 1];
                l += (pl - p).magnitude;
            }
            return l;
        }

        public bool IntersectByBlockField(Vector3 startPt, Vector3 endPt, int blockFlag, out NavPoly poly)
        {
            return _navMeshQuery.NavMesh.IntersectByBlockField(startPt, endPt, blockFlag, out poly);
        }

        /// <summary>
        /// Steps toward the current waypoint in the xz plane only and keeps currentPos's height. A
        /// waypoint counts as reached under 0.1 horizontal distance (squared 0.01), and the cursor
        /// then advances once. The step is speed * dt capped at the remaining distance, so it never
        /// overshoots: speed 5 and dt 0.1 give 0.5, but a waypoint 0.3 away gives 0.3. Past the
        /// last waypoint it returns false and sets the cursor to -1.
        /// </summary>
        public bool NextPoint(Vector3 currentPos, float speed, float dt, Point point)
        {
            if (_currentTargetIdx < 0)
            {
                return false;
            }

            if (_currentTargetIdx >= _pathPts.Count)
            {
                _currentTargetIdx = -1;
                return false;
            }

            Vector3 targetPt = _pathPts[_currentTargetIdx];

            Vector3 curMoveVec = targetPt - currentPos;
            curMoveVec.y = 0;

            if (curMoveVec.sqrMagnitude < 0.01f)
            {
                ++_currentTargetIdx;

                if (_currentTargetIdx >= _pathPts.Count)
                {
                    _currentTargetIdx = -1;
                    return false;
                }

                targetPt = _pathPts[_currentTargetIdx];

                curMoveVec = targetPt - currentPos;
                curMoveVec.y = 0;
            }

            float curMoveDis = speed * dt;
            if (curMoveDis > curMoveVec.magnitude)
            {
                curMoveDis = curMoveVec.magnitude;
            }

            // A zero remaining vector normalizes to zero, so the position then stays where it is.
            curMoveVec = curMoveVec.normalized * curMoveDis;

            point.pos = currentPos + curMoveVec;
            point.flag = _pathPtFlags[_currentTargetIdx];
            return true;
        }

        /// <summary>
        /// Reports the current waypoint without moving or advancing.
        /// </summary>
        public bool CurPathPoint(Point point)
        {
            if (_currentTargetIdx < 0)
            {
                return false;
            }

            if (_currentTargetIdx >= _pathPts.Count)
            {
                _currentTargetIdx = -1;
                return false;
            }

            point.pos = _pathPts[_currentTargetIdx];
            point.flag = _pathPtFlags[_currentTargetIdx];
            return true;
        }

        //NextPathPoint
        public bool NextPathPoint(Vector3 currentPos, Point point)
        {
            // NextPathPoint returns the waypoint itself rather than a step toward it, first
            // advancing once if currentPos is within 0.1 horizontally.
            if (_currentTargetIdx < 0)
            {
                return false;
            }

            if (_currentTargetIdx >= _pathPts.Count)
            {
                _currentTargetIdx = -1;
                return false;
            }

            Vector3 targetPt = _pathPts[_currentTargetIdx];

            Vector3 curMoveVec = targetPt - currentPos;
            curMoveVec.y = 0;

            if (curMoveVec.sqrMagnitude < 0.01f)
                ++_currentTargetIdx;

            if (_currentTargetIdx >= _pathPts.Count)
            {
                _currentTargetIdx = -1;
                return false;
            }

            point.pos = _pathPts[_currentTargetIdx];
            point.flag = _pathPtFlags[_currentTargetIdx];

            return true;
        }
        #endregion
    }
}
