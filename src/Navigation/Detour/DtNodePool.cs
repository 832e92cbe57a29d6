/*
 * Fixed-size store of search nodes with a chained hash from polygon id to node, so each polygon
 * gets at most one node per search. All maxNodes nodes are allocated up front and reused. _first
 * holds the first node index of each bucket, and _next holds the following index for each node,
 * with DT_NULL_IDX ending a chain.
 */
using System.Collections.Generic;

namespace Navigation.Detour
{
    class DtNodePool
    {
        /// <summary>
        /// Indices are stored as ushort, so maxNodes must stay below 65535; otherwise a real index
        /// would equal this end marker.
        /// </summary>
        private const uint DT_NULL_IDX = ushort.MaxValue;

        private readonly int _maxNodes;
        private readonly int _hashSize;
        private int _nodeCount;
        private readonly List<DtNode> _nodes = new List<DtNode>();
        private readonly List<ushort> _first = new List<ushort>();
        private readonly List<ushort> _next = new List<ushort>();

        public DtNodePool(int maxNodes, int hashSize)
        {
            for (int i = 0; i < maxNodes; i++)
            {
                DtNode node = new DtNode();
                _nodes.Add(node);
                _next.Add((ushort)DT_NULL_IDX);
            }

            for (int i = 0; i < hashSize; i++)
            {
                _first.Add((ushort)DT_NULL_IDX);
            }

            _maxNodes = maxNodes;
            _hashSize = hashSize;
            _nodeCount = 0;
        }

        /// <summary>
        /// Mixes the id bits; only the low bits survive the bucket mask.
        /// </summary>
        private uint dtHashRef(int a)
        {
            a += ~(a << 15);
            a ^= (a >> 10);
            a += (a << 3);
            a ^= (a >> 6);
            a += ~(a << 11);
            a ^= (a >> 16);
            return (uint)a;
        }

        private int getNodeIdx(DtNode node)
        {
            if (node == null || node.poly == null)
                return 0;

            int bucket = (int)(dtHashRef(node.poly.id)
                               & (uint)(_hashSize - 1));
            ushort first = _first[bucket];
            while (first != DT_NULL_IDX)
            {
                if (_nodes[first] == node)
                    return (int)first;

                first = _next[first];
            }

            return 0;
        }

        /// <summary>
        /// Index 0 means no node; other indices are taken as one-based.
        /// </summary>
        private DtNode getNodeAtIdx(int idx)
        {
            if (idx == 0)
                return null;

            return _nodes[idx - 1];
        }

        private int getMaxNodes()
        {
            return _maxNodes;
        }

        private int getHashSize()
        {
            return _hashSize;
        }

        private uint getFirst(int bucket)
        {
            return _first[bucket];
        }

        private uint getNext(int i)
        {
            return _next[i];
        }

        /// <summary>
        /// Leaves _next and the nodes stale; GetNode overwrites them as it hands nodes out again.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < _hashSize; i++)
            {
                _first[i] = (ushort)DT_NULL_IDX;
            }
            _nodeCount = 0;
        }


        /// <summary>
        /// Lookup only; returns null instead of allocating a node.
        /// </summary>
        public DtNode FindNode(NavPoly poly)
        {
            int bucket = (int)(dtHashRef(poly.id)
                               & (uint)(_hashSize - 1));
            ushort first = _first[bucket];
            while (first != DT_NULL_IDX)
            {
                if (_nodes[first].poly == poly)
                    return _nodes[first];
                first = _next[first];
            }
            return null;
        }

        /// <summary>
        /// Returns the existing node for poly, or claims the next unused node, resets it and links
        /// it at the head of its bucket. Returns null once maxNodes nodes are in use.
        /// </summary>
        public DtNode GetNode(NavPoly poly)
        {
            int bucket = (int)(dtHashRef(poly.id)
                               & (uint)(_hashSize - 1));

            ushort first = _first[bucket];
            DtNode node = null;
            while (first != DT_NULL_IDX)
            {
                if (_nodes[first].poly == poly)
                {
                    return _nodes[first];
                }
                first = _next[first];
            }

            if (_nodeCount >= _maxNodes)
            {
                return null;
            }

            first = (ushort)_nodeCount;
            ++_nodeCount;
            node = _nodes[first];
            node.Reset();

            node.poly = poly;

            _next[first] = _first[bucket];
            _first[bucket] = first;

            return node;
        }
    }
}
