using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public sealed class ZzExplore : IDisposable
{
    readonly SessionJobsHost bench = new SessionJobsHost();
    public void Dispose() { bench.Dispose(); }

    [Fact]
    public void Explore()
    {
        bench.Start();
        var b = Level.Instance.PlayerRole.BuildingList.First(x => x.BuildingType == 1);
        Vector3 p = Camera.mainCamera.WorldToScreenPoint(b.RootPostion);
        string o = "pos " + b.RootPostion + " screen " + p + "\n";
        o += bench.Do("touch " + p.x + " " + p.y, 30);
        o += GameHost.Show();
        File.WriteAllText("/tmp/jf-explore.txt", o);
    }
}
