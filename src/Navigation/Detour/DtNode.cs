/*
 * Per-polygon A* record: pos is the crossing point, cost the accumulated g, total the f value, and
 * parrent the predecessor.
 */
using UnityEngine;

namespace Navigation.Detour
{
    class DtNode
    {
        public Vector3 pos;
        public float cost = 0.0f;
        public float total = 0.0f;
        public DtNodeFlags flags = 0;
        public DtNode parrent = null;
        public NavPoly poly = null;

        /// <summary>
        /// Leaves pos and poly unchanged; DtNodePool.GetNode assigns poly right after calling this.
        /// </summary>
        public void Reset()
        {
            parrent = null;
            cost = 0.0f;
            total = 0.0f;
            flags = 0;
        }
    }
}
