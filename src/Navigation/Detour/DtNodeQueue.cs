using System.Collections.Generic;

namespace Navigation.Detour
{
    /// <summary>
    /// Open list of the search: a binary min-heap on DtNode.total, so Pop always returns the node
    /// with the lowest estimated total cost.
    /// </summary>
    class DtNodeQueue
    {
        private readonly List<DtNode> _heap;

        public DtNodeQueue(int capacity)
        {
            _heap = new List<DtNode>(capacity);
        }

        public void Clear()
        {
            _heap.Clear();
        }

        public bool Empty()
        {
            return _heap.Count == 0;
        }

        public DtNode Pop()
        {
            DtNode result = _heap[0];
            int last = _heap.Count - 1;
            DtNode lastNode = _heap[last];
            _heap.RemoveAt(last);
            if (last > 0)
            {
                TrickleDown(0, lastNode);
            }
            return result;
        }

        public void Push(DtNode node)
        {
            _heap.Add(node);
            BubbleUp(_heap.Count - 1, node);
        }

        /// <summary>
        /// Called after a node already in the list got a lower total: it can only move up.
        /// </summary>
        public void Modify(DtNode node)
        {
            int i = _heap.IndexOf(node);
            if (i >= 0)
            {
                BubbleUp(i, node);
            }
        }

        private void BubbleUp(int i, DtNode node)
        {
            int parent = (i - 1) / 2;
            while (i > 0 && _heap[parent].total > node.total)
            {
                _heap[i] = _heap[parent];
                i = parent;
                parent = (i - 1) / 2;
            }
            _heap[i] = node;
        }

        private void TrickleDown(int i, DtNode node)
        {
            int count = _heap.Count;
            int child = i * 2 + 1;
            while (child < count)
            {
                if (child + 1 < count && _heap[child].total > _heap[child + 1].total)
                {
                    child++;
                }
                if (_heap[child].total >= node.total)
                {
                    break;
                }
                _heap[i] = _heap[child];
                i = child;
                child = i * 2 + 1;
            }
            _heap[i] = node;
        }
    }
}
