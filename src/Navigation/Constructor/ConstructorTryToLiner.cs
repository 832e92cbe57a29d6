/*
 * Picks the crossing point on a polygon edge by aiming from the current point straight at the
 * goal.
 */
using UnityEngine;
using static Navigation.NavGeometry;

namespace Navigation.Constructor
{
    /// <summary>
    /// 短路径链接优化器
    /// 尝试直线
    /// </summary>
    class ConstructorTryToLiner : ConstructorBase
    {
        public ConstructorTryToLiner()
            : base()
        {

        }

        public override Vector3 NextPosition(Detour.DtLinker linker, Vector3 curPt, Vector3 startPt, Vector3 endPt)
        {
            // Edges shorter than 0.1 are treated as the single point edgePt2.
            if ((linker.edgePt1 - linker.edgePt2).sqrMagnitude < 0.01f)
            {
                return linker.edgePt2;
            }

            Vector3 ptAlign;
            // If the line from curPt to endPt meets the edge, the meeting point keeps the path
            // straight; otherwise the edge point closest to endPt is used.
            if (!Line.IsTwoLineIntersect(linker.edgePt1, linker.edgePt2, curPt, endPt))
            {
                ptAlign = linker.GetClosestPtOnEdge(endPt);
            }
            else
            {
                ptAlign = Line.GetLineIntersectionPt(linker.edgePt1, linker.edgePt2, curPt, endPt);
            }

            return ptAlign;
        }
    }
}
