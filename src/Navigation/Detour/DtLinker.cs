/*
 * Singly linked node describing one adjacency from a polygon to linkPoly across the edge edgePt1
 * to edgePt2, with a cost multiplier for crossing it. A polygon's FirstLinker heads its list.
 * Nodes are taken from and returned to a static stack pool.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Navigation.Detour
{
    internal class DtLinker
    {
        //////////池子管理 BEGIN/////////////
        static readonly Stack<DtLinker> _gLinkerPool = new Stack<DtLinker>();

        /// <summary>
        /// Drops the pooled nodes only; lists still in use are untouched.
        /// </summary>
        public static void Clean()
        {
            _gLinkerPool.Clear();
        }

        /// <summary>
        /// Reuses a pooled node when one is available. Only _next is reset, so linkPoly, cost and
        /// the edge points keep old values and must be set by the caller.
        /// </summary>
        public static DtLinker CreateDtLinker()
        {
            if (_gLinkerPool.Count == 0)
            {
                return new DtLinker();
            }

            var tmp = _gLinkerPool.Pop();
            tmp._next = null;

            return tmp;
        }

        static void DestroyLinker(DtLinker linker)
        {
            _gLinkerPool.Push(linker);
        }

        /// <summary>
        /// Returns this node and every node after it to the pool. The chain links are left in
        /// place, which lets the loop keep walking after each push.
        /// </summary>
        public void Destroy()
        {
            for (DtLinker item = this; item != null; item = item._next)
            {
                DestroyLinker(item);
            }
        }
        //////////池子管理 END/////////////

        public NavPoly linkPoly;
        public float cost;

        public Vector3 edgePt1;
        public Vector3 edgePt2;

        DtLinker _next = null;
        public DtLinker Next { get { return _next; } }
        
        /// <summary>
        /// Appends linker at the tail unless this node or any node already in the chain has the
        /// same linkPoly, keeping at most one entry per neighbour.
        /// </summary>
        public void AddLinkPoly(DtLinker linker)
        {
            if (linkPoly == linker.linkPoly)
                return; 

            if (_next == null)
            {
                _next = linker;
                return;
            }

            DtLinker next = _next;
            while (next != null)
            {
                if (next.linkPoly == linker.linkPoly)
                    break;

                if (next._next == null)
                {
                    next._next = linker;
                    break;
                }

                next = next._next;
            }
        }

        /// <summary>
        /// Counts this node and all nodes after it.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                var node = this;
                while (node != null)
                {
                    node = node.Next;
                    ++count;
                }
                return count;
            }
        }

        public DtLinker FindLinker(NavPoly checkPoly)
        {
            DtLinker curNode = this;
            while (curNode != null)
            {
                if (curNode.linkPoly == checkPoly)
                    return curNode;

                curNode = curNode.Next;
            }
            return null;
        }

        public float EdgeLen()
        {
            return (edgePt2 - edgePt1).magnitude;
        }

        /// <summary>
        /// Clamps the projection of pos onto the edge. With edgePt1 (0,0,0) and edgePt2 (10,0,0),
        /// pos (3,0,5) gives (3,0,0). pos (12,0,1) has a negative dot and gives edgePt2. pos
        /// (-1,0,0) projects 11 from edgePt2, which is not shorter than the edge, and gives
        /// edgePt1.
        /// </summary>
        public Vector3 GetClosestPtOnEdge(Vector3 pos)
        {
            Vector3 projOnEdge = edgePt2 - edgePt1;
            Vector3 projEdge = edgePt2 - pos;

            if (Vector3.Dot(projOnEdge, projEdge) <= 0)
            {
                return edgePt2;
            }

            projEdge = Vector3.Project(projEdge, projOnEdge.normalized);
            if (projEdge.sqrMagnitude >= projOnEdge.sqrMagnitude)
            {
                return edgePt1;
            }

            return edgePt2 - projEdge;
        }
    }
}
