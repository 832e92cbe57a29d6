/*
 * Searches a polygon nav mesh with a weighted A* over polygons, then turns the resulting corridor
 * into jittered waypoints. Each search node sits at the point the evaluator chose on the edge
 * crossed to reach it. Node records come from a pool of 1024 and are ordered by a queue of the
 * same size, and both are reset at the start of each FindPath. A static cache of recently found
 * polygons speeds up repeated FindNearestPoly calls near the same spot.
 */
using UnityEngine;
using Navigation.Constructor;
using System.Collections.Generic;

namespace Navigation.Detour
{
    internal class DtNavMeshQuery
    {
        public float radius;
        /// <summary>
        /// Crossing-point strategy used both while searching and when building waypoints; it is
        /// public so another ConstructorBase can be swapped in.
        /// </summary>
        public ConstructorBase evaluator;
        readonly NavMesh _navMesh;
        readonly DtNodeQueue _openList;
        readonly DtNodePool _nodePool;

        public DtNavMeshQuery(NavMesh navMesh)
        {
            _navMesh = navMesh;

            // The field has no initializer, so every query starts with ConstructorTryToLiner.
            if (evaluator == null)
            {
                evaluator = new ConstructorTryToLiner();
            }

            _openList = new DtNodeQueue(1024);
            // The hash size must be a power of two, because buckets are picked with & (hashSize -
            // 1).
            _nodePool = new DtNodePool(1024, dtNextPow2(256));
        }

        /// <summary>
        /// Rounds v up to a power of two by smearing the highest set bit downward. 256 becomes 255,
        /// stays 255 through the shifts, and returns as 256; 300 becomes 299, smears to 511, and
        /// returns as 512.
        /// </summary>
        int dtNextPow2(int v)
        {
            v--;
            v |= v >> 1;
            v |= v >> 2;
            v |= v >> 4;
            v |= v >> 8;
            v |= v >> 16;
            v++;
            return v;
        }

        public NavMesh NavMesh
        {
            get { return _navMesh; }
        }

        /// <summary>
        /// Finds a polygon corridor from startPoly to endPoly into path and returns whether endPoly
        /// was reached. g is the sum of crossing distances, each multiplied by the linker's cost; h
        /// is twice the straight distance to endPos, which favours nodes near the goal over a
        /// guaranteed shortest route. The loop stops after 1000 pops, or after maxPathLength pops
        /// when that is positive.
        /// </summary>
        public bool FindPath(NavPoly startPoly, NavPoly endPoly, Vector3 startPos, Vector3 endPos
                   , DtQueryFilter filter, List<NavPoly> path, float maxPathLength = -1)
        {
            path.Clear();

            ////////////////////////////////////////////////////////////////////////////////
            _nodePool.Clear();

            DtNode startNode = _nodePool.GetNode(startPoly);
            startNode.pos = startPos;
            startNode.cost = 0;
            startNode.total = (startPos - endPos).magnitude * 2;
            startNode.flags = DtNodeFlags.DT_NODE_OPEN;
            startNode.parrent = null;
            
            ///////////////////////////////////////////////////////////////////////
            _openList.Clear();
            _openList.Push(startNode);

            DtNode min_node = startNode;
            // Tracks the smallest heuristic seen and its node; afterwards only a min_node on
            // endPoly counts as success.
            float last_time_dist = startNode.total;

            bool success = true;

            int find_count = 0;

            while (!_openList.Empty())
            {
                find_count++;
                if (find_count > 1000) 
                { 
                    break; 
                }

                if(maxPathLength > 0 && find_count >= maxPathLength)
                {
                    break;
                }

                DtNode bestNode = _openList.Pop();

                bestNode.flags &= ~(DtNodeFlags.DT_NODE_OPEN);
                bestNode.flags |= DtNodeFlags.DT_NODE_CLOSED;

                if (bestNode.poly == endPoly)
                {
                    min_node = bestNode;
                    break;
                }

                NavPoly parrent = null;
                if (bestNode.parrent != null)
                {
                    parrent = bestNode.parrent.poly;
                }

                for (DtLinker link_iter = bestNode.poly.FirstLinker; link_iter != null; link_iter = link_iter.Next)
                {
                    NavPoly neighbourPoly = link_iter.linkPoly;

                    // Skip invalid ids and do not expand back to where we came from.
                    if (neighbourPoly == null || neighbourPoly == parrent)
                    {
                        continue;
                    }

                    if (!filter.PassFilter(neighbourPoly))
                    {
                        continue;
                    }

                    // Get  neighbour node
                    DtNode neighbourNode = _nodePool.GetNode(neighbourPoly);
                    // The pool is full. The remaining neighbours of this node are skipped, but
                    // nodes already queued are still expanded.
                    if (neighbourNode == null)
                    {
                        break; //too many eread count
                    }

                    // The evaluator overwrites pos before the comparison below, so the old
                    // position is saved and restored if the new route is rejected.
                    Vector3 posOld = neighbourNode.pos;
                    neighbourNode.pos = evaluator.NextPosition(link_iter, bestNode.pos, startPos, endPos);
                    float neighbourNodeCost = 0;
                    float heur = 0.0f;
                    // For the goal polygon the cost includes the final leg to endPos and h is 0,
                    // so total estimates the whole route.
                    if (neighbourPoly == endPoly)
                    {
                        float cost1 = filter.GetCost(bestNode.pos, neighbourNode.pos, link_iter.cost);
                        float cost2 = filter.GetCost(neighbourNode.pos, endPos, link_iter.cost);

                        neighbourNodeCost = bestNode.cost + cost1 + cost2;
                        heur = 0;
                    }
                    else
                    {
                        float cost1 = filter.GetCost(bestNode.pos, neighbourNode.pos, link_iter.cost);
                        neighbourNodeCost = bestNode.cost + cost1;
                        heur = (neighbourNode.pos - endPos).magnitude * 2;
                    }

                    float total = neighbourNodeCost + heur;//f(x) = g(x) + h(x)
            
                    // The node is already in open list and the new result is worse, skip.
                    if ((neighbourNode.flags & DtNodeFlags.DT_NODE_OPEN) > 0 && total >= neighbourNode.total)
                    {
                        neighbourNode.pos = posOld;
                        continue;
                    }
                    // The node is already visited and process, and the new result is worse, skip.
                    else if ((neighbourNode.flags & DtNodeFlags.DT_NODE_CLOSED) > 0 && total >= neighbourNode.total)
                    {
                        neighbourNode.pos = posOld;
                        continue;
                    }

                    neighbourNode.parrent = bestNode;
                    neighbourNode.poly = neighbourPoly;
                    // Clears CLOSED but keeps OPEN, so a closed node reached by a better route is
                    // reopened and pushed again.
                    neighbourNode.flags = (neighbourNode.flags & ~DtNodeFlags.DT_NODE_CLOSED);
                    neighbourNode.cost = neighbourNodeCost;
                    neighbourNode.total = total;

                    // Nodes already queued are re-sorted with their lower total; the others are
                    // marked open and pushed.
                    if ((neighbourNode.flags & DtNodeFlags.DT_NODE_OPEN) > 0)
                    {
                        _openList.Modify(neighbourNode);
                    }
                    else
                    {
                        neighbourNode.flags |= DtNodeFlags.DT_NODE_OPEN;
                        _openList.Push(neighbourNode);
                    }

                    // Remember the best node
                    if (heur < last_time_dist)
                    {
                        last_time_dist = heur;
                        min_node = neighbourNode;
                    }
                }
            }

            if (min_node.poly != endPoly)
            {
                success = false;
            }

            if (success)
            {
                // Walks parent links back from min_node, reversing each link to point toward the
                // goal, then reverses the list so path runs from startPoly to endPoly. find_count
                // continues from the search, so search pops and chain length share the 1000 limit.
                DtNode node = min_node;
                DtNode prev = null;
                do
                {
                    find_count++;
                    if (find_count > 1000)
                    {
                        DebugLog.LogError("FindPath too much find count ");
                        return false;
                    }

                    path.Add(node.poly);

                    DtNode next = node.parrent;

                    node.parrent = prev;

                    prev = node;

                    node = next;
                }
                while (node != null);

                path.Reverse(0, path.Count);
            }

            return success;
        }

        /// <summary>
        /// Static cache of up to three recently found polygons, shared by all queries; once it is
        /// full, a new entry overwrites slot 0.
        /// </summary>
        private static readonly List<NavPoly> _catchedPolyList = new List<NavPoly>();
        public static void ClearCatch()
        {
            _catchedPolyList.Clear();
        }
        private void CatchPoly(NavPoly poly)
        {
            if (_catchedPolyList.Count < 3)
            {
                _catchedPolyList.Add(poly);
            }
            else
            {
                _catchedPolyList[0] = poly;
            }
        }
        /// <summary>
        /// Scans from the newest slot and swaps a hit into the last slot, so the most recently
        /// found polygon is checked first next time.
        /// </summary>
        private bool GetCatchedPoly(Vector3 center, out NavPoly poly)
        {
            poly = null;

            int ct = _catchedPolyList.Count;
            for (int i = ct - 1; i >= 0; --i)
            {
                if (_catchedPolyList[i].IsInPoly(center))
                {
                    poly = _catchedPolyList[i];
                    if (i < ct - 1)
                    {
                        _catchedPolyList[i] = _catchedPolyList[ct - 1];
                        _catchedPolyList[ct - 1] = poly;
                    }

                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Tries the cache first, then any flagged polygon containing pos, then the flagged polygon
        /// whose GetNearestPoint is closest to pos by squared distance. The two linear scans visit
        /// every polygon in the mesh, and a cache hit skips both.
        /// </summary>
        public void FindNearestPoly(Vector3 pos, int flag, out Vector3 nearestPt, out NavPoly findPoly)
        {
            bool r = GetCatchedPoly(pos, out findPoly);
            // A cached polygon without the requested flag does not count as a hit.
            if (r && findPoly.IsFlag(flag))
            {
                nearestPt = findPoly.GetNearestPoint(pos);
                return;
            }

            nearestPt = pos;

            foreach (var poly in _navMesh.NavPolys)
            {
                if (!poly.IsFlag(flag))
                {
                    continue;
                }
                if (poly.IsInPoly(pos))
                {
                    nearestPt = poly.GetNearestPoint(pos);
                    findPoly = poly;
                    CatchPoly(findPoly);
                    return;
                }
            }

            // -1 marks that no candidate has been seen yet, since real squared distances are never
            // negative.
            float disSqr = -1;
            foreach (var poly in _navMesh.NavPolys)
            {
                if (!poly.IsFlag(flag))
                {
                    continue;
                }
                var testPt = poly.GetNearestPoint(pos);

                float disSq = (testPt - pos).sqrMagnitude;
                if (disSqr < 0 || disSq < disSqr)
                {
                    nearestPt = testPt;
                    disSqr = disSq;
                    findPoly = poly;
                }
            }
            if (findPoly != null)
            {
                CatchPoly(findPoly);
                return;
            }
        }
        
        /// <summary>
        /// Containment-only lookup, with no cache and no nearest fallback. A pos outside every
        /// flagged polygon leaves findPoly null and nearestPt equal to pos.
        /// </summary>
        public void FindPoly(Vector3 pos, int flag, out Vector3 nearestPt, out NavPoly findPoly)
        {
            nearestPt = pos;
            findPoly = null;

            foreach (var poly in _navMesh.NavPolys)
            {
                if (!poly.IsFlag(flag))
                {
                    continue;
                }
                if (poly.IsInPoly(pos))
                {
                    nearestPt = poly.GetNearestPoint(pos);
                    findPoly = poly;
                    return;
                }
            }

            return;
        }

        /// <summary>
        /// Builds waypoints for a corridor: startPos, one point on each shared edge between
        /// consecutive polygons, then endPos, so n polygons give n + 1 points. Each edge point is
        /// aimed from the previous waypoint by the evaluator, given a random x and z offset of up
        /// to min(2, edge length), and clamped to the edge's x and z range, so repeated calls give
        /// different paths. Each edge point carries the flag of the polygon being left.
        /// </summary>
        public bool GetPathPoints(Vector3 startPos, Vector3 endPos, List<NavPoly> path, List<Vector3> pts, List<int> ptFlags)
        {
            if (path.Count == 0)
            {
                return false;
            }

            pts.Clear();
            ptFlags.Clear();

            pts.Add(startPos);
            ptFlags.Add(path[0].Flag);

            Vector3 curPt = startPos;
            for (int i = 0; i < path.Count - 1; ++i)
            {
                NavPoly cur = path[i];
                NavPoly next = path[i + 1];

                DtLinker linker = cur.FirstLinker.FindLinker(next);
                Vector3 nextPt = evaluator.NextPosition(linker, curPt, startPos, endPos);

                float len = Vector3.Distance(linker.edgePt1, linker.edgePt2);
                float offset = Mathf.Min(2, len);
                nextPt.x += Random.Range(-offset, offset);
                nextPt.z += Random.Range(-offset, offset);

                // An edge from (0,0,0) to (4,0,0) allows x from 0 to 4 and z only 0, so any z
                // jitter is removed. A diagonal edge keeps the point inside the edge's bounding
                // box rather than exactly on the edge.
                float p1 = linker.edgePt1.x < linker.edgePt2.x ? linker.edgePt1.x : linker.edgePt2.x;
                float p2 = linker.edgePt1.x > linker.edgePt2.x ? linker.edgePt1.x : linker.edgePt2.x;
                nextPt.x = Mathf.Clamp(nextPt.x, p1, p2);

                p1 = linker.edgePt1.z < linker.edgePt2.z ? linker.edgePt1.z : linker.edgePt2.z;
                p2 = linker.edgePt1.z > linker.edgePt2.z ? linker.edgePt1.z : linker.edgePt2.z;
                nextPt.z = Mathf.Clamp(nextPt.z, p1, p2);

                pts.Add(nextPt);
                ptFlags.Add(cur.Flag);

                curPt = nextPt;
            }

            pts.Add(endPos);
            ptFlags.Add(path[path.Count - 1].Flag);

            return true;
        }

    }
}
