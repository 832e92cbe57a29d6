/*
 * Picks the crossing point on a polygon edge so that waypoints stay near the overall start-to-end
 * line.
 */
using UnityEngine;
using static Navigation.NavGeometry;

namespace Navigation.Constructor
{
    /// <summary>
    /// 短路径链接优化器
    /// 尝试直线
    /// </summary>
    class ConstructorTryToLiner2 : ConstructorBase
    {
        public ConstructorTryToLiner2()
            : base()
        {

        }

        public override Vector3 NextPosition(Detour.DtLinker linker, Vector3 curPt, Vector3 startPt, Vector3 endPt)
        {
            if ((linker.edgePt1 - linker.edgePt2).sqrMagnitude < 0.01f)
            {
                return linker.edgePt2;
            }

            Vector3 ptAlign;
            // Uses the point where the edge meets the line from startPt to endPt when
            // IsTwoLineIntersect reports one, otherwise the edge point closest to curPt.
            // ConstructorTryToLiner instead aims from curPt at endPt.
            if (!Line.IsTwoLineIntersect(linker.edgePt1, linker.edgePt2, startPt, endPt))
            {
                ptAlign = linker.GetClosestPtOnEdge(curPt);
            }
            else
            {
                ptAlign = Line.GetLineIntersectionPt(linker.edgePt1, linker.edgePt2, startPt, endPt);
            }

            return ptAlign;
        }
    }
}
