/*
 * Checks path finding on a small walled field and the open-list order of the A* nodes.
 * FieldWithWall builds the field, cuts a blocked strip into it and processes the cut; each path
 * test then snaps both ends onto the mesh before searching. The first test needs a path that uses
 * only walkable polygons and whose points go over the wall. The second test closes the gap and
 * expects no path.
 */
using System.Collections.Generic;
using Navigation;
using Navigation.Detour;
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
        // The range runs from z 6 down past the bottom edge (z -10), so the wall meets that edge
        // and the only crossing is over its top.
        mesh.SeparationPolyByFlagPloy(NavPoly.CreatePolyByRange(new Vector3(-2, 0, 6), new Vector3(2, 0, -10), 2, BlockFlag));
        mesh.ProcessCurrentSeparationList(true);
        return mesh;
    }

    static bool InWall(Vector3 p)
    {
        // The 0.01 margin keeps points on the wall's border, such as (2, 0, 3) or (0, 0, 6),
        // outside the wall, so a path that runs along its edge passes.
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
        // FindPoly replaces start with the point it found on the mesh, and the search then uses
        // that point.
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
        // No corner may fall inside the wall, and one must reach z 6 or more, because the strip
        // above the wall is the only crossing.
        Assert.DoesNotContain(points, InWall);
        Assert.Contains(points, p => p.z >= 6 - 0.01f);
    }

    [Fact]
    public void NoPathWhenTheWallClosesTheGap()
    {
        NavMesh mesh = FieldWithWall();
        // A second block covers z 6..10 over the same x range, so the wall now spans the field and
        // the two halves are apart.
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

    [Fact]
    public void OpenListPopsTheLowestTotalFirst()
    {
        // The queue is built with 4 and still takes all 40 pushes, so the count check below also
        // covers a queue that holds more than that.
        DtNodeQueue queue = new DtNodeQueue(4);
        List<DtNode> nodes = new List<DtNode>();
        // The fixed seed gives the same 40 totals on every run.
        System.Random random = new System.Random(7);
        for (int i = 0; i < 40; i++)
        {
            DtNode node = new DtNode { total = random.Next(1000) };
            nodes.Add(node);
            queue.Push(node);
        }
        // A node whose total drops while queued moves to the front.
        nodes[25].total = -1;
        queue.Modify(nodes[25]);

        Assert.Same(nodes[25], queue.Pop());
        // The check starts at -1, the total of the node already popped, so every later total must
        // be at least that.
        float last = -1;
        int count = 1;
        while (!queue.Empty())
        {
            DtNode node = queue.Pop();
            Assert.True(node.total >= last);
            last = node.total;
            count++;
        }
        Assert.Equal(40, count);
    }
}
