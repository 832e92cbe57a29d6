/*
 * Strategy that picks where a path crosses a polygon edge.
 */
using UnityEngine;

namespace Navigation.Constructor
{
    abstract class ConstructorBase
    {
        public abstract Vector3 NextPosition(Detour.DtLinker linker, Vector3 curPt, Vector3 startPt, Vector3 endPt);
    }
}
