/*
 * Decides by bit flags which polygons a search may enter, and turns distances into weighted costs.
 */
using UnityEngine;

namespace Navigation.Detour
{
    internal class DtQueryFilter
    {
        int _includeFlags;
        int _excludeFlags;

        public DtQueryFilter(int includeFlags = 65535, int excludeFlags = 0)
        {
            _includeFlags = includeFlags;
            _excludeFlags = excludeFlags;
        }

        public void SetFlags(int includeFlags, int excludeFlags)
        {
            _includeFlags = includeFlags;
            _excludeFlags = excludeFlags;
        }

        /// <summary>
        /// A polygon with Flag 0 always passes; any other polygon needs at least one include bit
        /// and no exclude bit. With include 6 and exclude 4, flag 2 passes, flag 4 fails, flag 1
        /// fails and flag 0 passes.
        /// </summary>
        public bool PassFilter(NavPoly poly)
        {
            return ( poly.Flag == 0 || ( (poly.Flag & _includeFlags) != 0 && ( (poly.Flag & _excludeFlags) == 0) ));
        }

        public bool IsExcludeFlag(NavPoly poly)
        {
            return ((poly.Flag & _excludeFlags) != 0);
        }

        public bool IsIncludeFlag(NavPoly poly)
        {
            return ((poly.Flag & _includeFlags) != 0);
        }

        /// <summary>
        /// For example, 3 units with a linker cost of 2 cost 6.
        /// </summary>
        public float GetCost(Vector3 p1, Vector3 p2, float cost)
        {
            return (p1 - p2).magnitude * cost;
        }
    }
}
