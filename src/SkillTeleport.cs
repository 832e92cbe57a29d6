/*
 * Moves the casting hero and every dropped soldier of the attacking role to a chosen point in the
 * skill's first update, then ends the skill. The constructor snaps the target to an enemy
 * building's position when the tapped point lies inside that building's block polygon. doTeleport
 * finds the navigation polygon under the target and gives up if there is none.
 * doTeleportInOpenArea then puts the hero on the target itself and the soldiers on square rings of
 * cells around it, taking only cells that lie on ground or building polygons. setUnitPos moves
 * each unit, stops its teleport state and points its controller at the new spot.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using AutoGenerate.Data;
using AutoGenerate.Type;

class SkillTeleport : SkillBase
{
    private Vector3 destPoint = Vector3.zero;
    private BuildingBase destBuilding = null;
    /// <summary>
    /// Spacing between placement cells: the map cell size times 0.2 times the build cell size. With
    /// values 1 and 3, cells are 0.6 apart.
    /// </summary>
    private float cellSize = 0;
    /// <summary>
    /// Nav polygons cached by doTeleport. getPolyByPos reads this field, so point checks only work
    /// after doTeleport has filled it.
    /// </summary>
    private List<Navigation.NavPoly> polys;

    /// <summary>
    /// Reused by getAllUnit on every call instead of allocating a new list.
    /// </summary>
    private List<Unit> unitList = new List<Unit>();
    public SkillTeleport(HeroBase source, Vector3 dest)
        : base(source)
    {
        DebugLog.Log("tel " + dest);
        destPoint = dest;

        cellSize = Level.Instance.gameScene.sceneMap.cellSize * 0.2f * Level.Instance.gameScene.sceneMap.buildCellSize;

        // Buildings are taken from the player's target role, so only enemy buildings can capture
        // the destination.
        Role Atr = Level.Instance.GetTargetRole(Level.Instance.PlayerRole);
        foreach (BuildingBase destBuild in Atr.BuildingList)
        {
            // Destroyed or level-0 buildings do not capture the point.
            if (destBuild.IsDestroyedOrLevel0())
            {
                continue;
            }
            Navigation.NavPoly destPoly = destBuild.GetBlockPoly();
            // The first building whose block polygon contains the point wins, and its position
            // replaces the tapped point.
            if (destPoly.IsInPoly(destPoint))
            {
                destBuilding = destBuild;
                destPoint = destBuilding.Position;
                break;
            }
        }
    }

    /// <summary>
    /// Does all its work in the first update: teleport, notify the hero, destroy the skill, then
    /// re-enable the attack view's buttons. The cast requires the source hero to be a HeroPriest;
    /// any other hero makes it throw InvalidCastException.
    /// </summary>
    public override void Update(float dt)
    {
        doTeleport(destPoint);
        ((HeroPriest)sourceHero).onTeleportEnd();

        Destory();

        if ((Level.Instance.interfaceView as AttackViewInterface) != null)
        {
            ((AttackViewInterface)Level.Instance.interfaceView).EnableAllBtnClick();
        }

    }


    private void doTeleport(Vector3 dest)
    {
        // Must run before any isPointOk call, since those calls look up polygons through this
        // field.
        polys = Level.Instance.gameScene.GetNavMesh().NavPolys;
        bool teleportInOpenArea =true;

        Navigation.NavPoly poly = null;
        if (polys != null)
        {
            foreach (Navigation.NavPoly p in polys)
            {
                if (p.IsInPoly(dest))
                {
                    poly = p;
                    for (Navigation.Detour.DtLinker linker = p.FirstLinker; linker != null; linker = linker.Next)
                    {
                        if (linker.linkPoly.IsFlag(Level.Instance.gameScene.GetFlagByName("ground")))
                        {
                            teleportInOpenArea = false;
                            break;
                        }
                    }
                    break;
                }
            }
        }


        // If the target lies outside every nav polygon, or the nav mesh has no polygon list, all
        // units stay where they are.
        if (poly == null) { return; }

        doTeleportInOpenArea(dest);
    }

    private void doTeleportInClosedArea(Vector3 dest, Navigation.NavPoly poly)
    {
        List<Unit> list = getAllUnit();

        List<Vector3> posList = new List<Vector3>();
        Vector3 topleft = poly.TopLeft;
        Vector3 bottomRight = poly.BottomRight;

        for (float x = topleft.x; x < bottomRight.x; x += cellSize)
        {
            for (float y = bottomRight.y; y < topleft.y; y += cellSize)
            {
                posList.Add(new Vector3(x, y, dest.y));
            }
        }

        posList.Sort(CompareDistanceToDest);

        int count = 0;
        foreach (Vector3 v in posList)
        {
            if (isPointOk(v))
            {

                setUnitPos(list[count], v);
                count++;
                if (count >= list.Count)
                {
                    break;
                }
            }
        }
    }

    //比较按距离排序
    private int CompareDistanceToDest(Vector3 a, Vector3 b)
    {
        float aa = Vector3.SqrMagnitude(a - destPoint);
        float bb = Vector3.SqrMagnitude(b - destPoint);
        if (Math.Abs(aa - bb) < Navigation.NavGeometry.floatEpsilon)
        {
            return 0;
        }

        return aa < bb ? -1 : 1;

    }

    /// <summary>
    /// Fills rings outward from the target until every unit is placed, the ring side reaches 200
    /// cells, or 4096 cells have been tried. A unit is never skipped when a cell fails isPointOk;
    /// it waits for the next acceptable cell.
    /// </summary>
    private void doTeleportInOpenArea(Vector3 dest)
    {
        List<Unit> list = getAllUnit();

        int length = list.Count;
        int index = 0;
        int cubeSideLength = 1;

        if (length == 0) { return; }

        // The first unit in the list, the hero, gets the target itself when that spot is valid.
        // Otherwise ring placement starts with the hero.
        if (isPointOk(dest))
        {
            setUnitPos(list[index], dest);
            index++;
        }
        // Rings start at side 3, the eight cells around the target.
        cubeSideLength = 3;

        int cellIndex = 0;
        int forSafe = 0;
        while (index < length && cubeSideLength < 200 && forSafe++ < 4096)
        {
            Vector3 testPoint = Vector3.zero;

            bool exist = getCurrentPos(cellIndex, ref testPoint, cubeSideLength, dest);
            // When the returned cell is the last of its ring, the ring grows by two cells per side
            // and the index restarts. The returned cell is still tested below.
            if (!exist)
            {
                cellIndex = 0;
                cubeSideLength += 2;
            }
            if (isPointOk(testPoint))
            {
                setUnitPos(list[index], testPoint);
                index++;
                cellIndex++;
            }
            else
            {
                cellIndex++;
            }
        }
    }

    /// <summary>
    /// Maps an index to one cell on the border of a square of side cubeSideLength centred on
    /// center. The walk runs along x and z: top edge left to right, right edge top to bottom,
    /// bottom edge right to left, left edge bottom to top. For side 3 and cell size c, indices 0
    /// and 1 give x -c and 0 at z +c, and 2 and 3 give z c and 0 at x +c. Indices 4 and 5 give x c
    /// and 0 at z -c, and 6 and 7 give z -c and 0 at x -c. Returns false for the ring's last index,
    /// here 7.
    /// </summary>
    private  bool getCurrentPos(int currentCellIndex, ref Vector3 pos, int cubeSideLength, Vector3 center)
    {
        float edgeHalfLength = Mathf.FloorToInt(cubeSideLength / 2) * cellSize;

    // Border cell count is the side squared minus the inner square: 9 - 1 = 8 for side 3, 25 - 9 =
    // 16 for side 5.
    int total = (cubeSideLength * cubeSideLength) - ((cubeSideLength - 2) * (cubeSideLength - 2));

    if (currentCellIndex <= (cubeSideLength - 1) - 1)
    {
        pos = center + new Vector3(-edgeHalfLength + (cellSize * currentCellIndex), 0f, edgeHalfLength);
    }

    else if (currentCellIndex <= ((cubeSideLength - 1) * 2) - 1)
    {
        pos = center + new Vector3(edgeHalfLength, 0f, edgeHalfLength - (cellSize * (currentCellIndex - (cubeSideLength - 1))));
    }

    else if (currentCellIndex <= ((cubeSideLength - 1) * 3) - 1)
    {
        pos = center + new Vector3(edgeHalfLength - (cellSize * (currentCellIndex - ((cubeSideLength - 1) * 2))), 0f, -edgeHalfLength);
    }

    else
    {
        pos = center + new Vector3(-edgeHalfLength, 0f, -edgeHalfLength + (cellSize * (currentCellIndex - ((cubeSideLength - 1) * 3))));
    }

    // Only the local copy is incremented, so the check below asks whether this is the ring's last
    // cell. The caller's index is unchanged.
    currentCellIndex++;
    if  (currentCellIndex >= total)
    {
        return false;
    }
    return true;
} 
    /// <summary>
    /// Returns the shared unitList with the hero first, followed by the attacking role's dropped
    /// soldiers in their list order.
    /// </summary>
    private List<Unit> getAllUnit()
    {
        unitList.Clear();
        unitList.Add((Unit)sourceHero);
        List<Soldier> list = Level.Instance.AttackRole.Troops.dropedSoldiers;
        foreach (Soldier soldier in list)
        {
            unitList.Add(soldier);
        }

        return unitList;
    }
    private void setUnitPos(Unit unit, Vector3 pos)
    {
        // Null, controller-less or dead units are left alone, but the caller still counts them as
        // placed.
        if (unit == null || unit.controller == null || unit.IsDead())
        {
            return;
        }
        unit.SetVisiable(true, false);
        unit.SetPositionImmediate(pos);
        unit.StopTelport();

        DebugLog.Log("teleport at " + pos);

        AudioManager.Instance.PlayClip("sfx_priest_skill_2_appear", AudioManager.AudioType.sfx, false, true);
        unit.controller.Command(ControllerState.CMD.Teleport);
        // Soldiers drop their building target. Any other controller is cast to ControllerHero; its
        // range indicator moves to pos and its pending building target is cleared.
        if (unit.controller is ControllerSoldier)
        {
            ((ControllerSoldier)unit.controller).SetAttackBuildingTarget(null);
        }
        else
        {
            sourceHero.getRangeViewer2nd().gameObject.transform.position = pos;
            ((ControllerHero)unit.controller).CurrentCommandParm.destBuilding = null;
        }
        ((BehaviorTeleport)unit.controller.GetBehavior(typeof(BehaviorTeleport))).destPoint = pos;
         
    }

    private Navigation.NavPoly getPolyByPos(Vector3 pos)
    {
        foreach (Navigation.NavPoly poly in polys)
        {
            if (poly.IsInPoly(pos)) { return poly; }
        }
        return null;
    }
    /// <summary>
    /// True only when the point lies in a polygon flagged ground or building; a point outside every
    /// polygon fails.
    /// </summary>
    private bool isPointGroundFlag(Vector3 pos)
    {
        Navigation.NavPoly poly = getPolyByPos(pos);
        if (poly == null) { return false; }

        if (poly.IsFlag(Level.Instance.gameScene.GetFlagByName("ground")) || poly.IsFlag(Level.Instance.gameScene.GetFlagByName("building")))
        {
            return true;
        }
        return false;
    }

    private bool checkPointWithOtherUnit(Vector3 pos)
    { 
        return false;
    }

    private bool isPointOk(Vector3 pos)
    {
        return isPointGroundFlag(pos) && !checkPointWithOtherUnit(pos);
    }
}
