using System.Collections.Generic;
using SolroVel;
using SolroVel.Detour;
using UnityEngine;
using Xunit;

public class NavMeshPathTests
{
    const int WalkFlag = 1;
    const int BlockFlag = 2;

    /// <summary>
    /// A 20 x 20 field with a wall across the middle, x -2..2, from the bottom edge up to z 6; only
    /// the strip above it (z 6..10) joins the two halves.
    /// </summary>
    static NavMesh FieldWithWall()
    {
        NavMesh mesh = new NavMesh();
        mesh.Init(Vector3.zero, 10, 10, 2, new[]
        {
            new FieldFlagInfo { idx = 0, name = "walk" },
            new FieldFlagInfo { idx = 1, name = "block", canWalk = false },
        }, 1);
        mesh.SeparationPolyByFlagPloy(NavPoly.CreatePolyByRange(new Vector3(-2, 0, 6), new Vector3(2, 0, -10), 2, BlockFlag));
        mesh.ProcessCurrentSeparationList(true);
        return mesh;
    }

    static bool InWall(Vector3 p)
    {
        return p.x > -2 + 0.01f && p.x < 2 - 0.01f && p.z < 6 - 0.01f;
    }

    [Fact]
    public void PathGoesAroundTheBlockedCells()
    {
        NavMesh mesh = FieldWithWall();
        DtNavMeshQuery query = new DtNavMeshQuery(mesh);
        Vector3 start = new Vector3(-6, 0, 0);
        Vector3 end = new Vector3(6, 0, 0);
        NavPoly startPoly, endPoly;
        query.FindPoly(start, WalkFlag, out start, out startPoly);
        query.FindPoly(end, WalkFlag, out end, out endPoly);
        Assert.NotNull(startPoly);
        Assert.NotNull(endPoly);

        List<NavPoly> path = new List<NavPoly>();
        Assert.True(query.FindPath(startPoly, endPoly, start, end, new DtQueryFilter(WalkFlag, BlockFlag), path));

        Assert.Same(startPoly, path[0]);
        Assert.Same(endPoly, path[path.Count - 1]);
        Assert.DoesNotContain(path, poly => poly.Flag == BlockFlag);

        List<Vector3> points = new List<Vector3>();
        Assert.True(query.GetPathPoints(start, end, path, points, new List<int>()));
        Assert.DoesNotContain(points, InWall);
        Assert.Contains(points, p => p.z >= 6 - 0.01f);
    }

    [Fact]
    public void NoPathWhenTheWallClosesTheGap()
    {
        NavMesh mesh = FieldWithWall();
        mesh.SeparationPolyByFlagPloy(NavPoly.CreatePolyByRange(new Vector3(-2, 0, 10), new Vector3(2, 0, 6), 2, BlockFlag));
        mesh.ProcessCurrentSeparationList(true);
        DtNavMeshQuery query = new DtNavMeshQuery(mesh);
        Vector3 start = new Vector3(-6, 0, 0);
        Vector3 end = new Vector3(6, 0, 0);
        NavPoly startPoly, endPoly;
        query.FindPoly(start, WalkFlag, out start, out startPoly);
        query.FindPoly(end, WalkFlag, out end, out endPoly);

        Assert.False(query.FindPath(startPoly, endPoly, start, end, new DtQueryFilter(WalkFlag, BlockFlag), new List<NavPoly>()));
    }
}
