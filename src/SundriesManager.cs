/*
 * Places, loads and runs obstacle objects on the building grid of the scene's nav mesh.
 * CreateNewSundry scans cell masks for empty 16 by 16 blocks, puts random obstacle types into
 * randomly chosen blocks and gives each a new uid, while LoadSundry rebuilds obstacles from saved
 * records. Every obstacle goes through CreateSundry, which keeps it in one list that Update runs
 * and Clean dismantles.
 */
using System;
using System.Collections.Generic;
using AutoGenerate;
using AutoGenerate.Data;
using AutoGenerate.Type;
using Navigation;
using UnityEngine;

using NavMesh = Navigation.NavMesh;
using Random = UnityEngine.Random;

class SundriesManager
{
    private readonly List<SundryBase> _sundryList = new List<SundryBase>();

    private const int _blankSize = 16;//多少格放一个障碍

    private class BlankInfo
    {
        public readonly int row;
        public readonly int col;

        public BlankInfo(int row, int col)
        {
            this.row = row;
            this.col = col;
        }
    }

    /// <summary>
    /// Dismantles each sundry by index, then clears the list once after the loop.
    /// </summary>
    public void Clean()
    {
        for (int i = 0; i < _sundryList.Count; i++)
        {
            _sundryList[i].DismantleNotClearList();
        }
        _sundryList.Clear();
    }

    /// <summary>
    /// Masks come from the tile map polygons, the protected range and, while an event runs, a
    /// square from -40 to 40 on x and z; a cell with a nonzero mask cannot be part of a candidate
    /// block.
    /// </summary>
    public void CreateNewSundry(int t, Role role, TileMap tileMap)
    {
        int avaliableCount = 30;//最多30个障碍物我写死了
        if (t > avaliableCount)
            t = avaliableCount;

        int newCount = t;

        if (newCount <= 0)
            return;

        NavMesh navMesh = Level.Instance.gameScene.GetNavMesh();
        int row = navMesh.BuildRow;
        int col = navMesh.BuildCol;

        List<NavPoly> polyList = new List<NavPoly>();
        tileMap.GetPolyList(polyList, true);
        Level.Instance.ProtectRangeTileMap.GetPolyList(polyList, false);

        if (EventManage.Instance.GetEventRun)
        {
            NavPoly poly = NavPoly.CreatePolyByRange(new Vector3(-40, 0, 40), new Vector3(40, 0, -40), navMesh.CellSize, 0);
            polyList.Add(poly);
        }
        byte[] masks = navMesh.GetCellsMasks(polyList);

        List<BlankInfo> blankInfos = new List<BlankInfo>();

        // Scans candidate corners in steps of 4 columns; reaching col - 16 moves down 4 rows and
        // restarts the columns, and the scan ends once r passes row - 16. E.g. with 64 columns the
        // first band tests corners 0, 4 up to 44.
        int r = 0;
        for (int c = 0; c < col; c += 4)
        {
            if (c == col - _blankSize)
            {
                r += 4;
                if (r > row - _blankSize)
                    break;

                c = 0;
                continue;
            }

            int index = r * col + c;
            // A masked corner is skipped before the whole block is tested.
            if (masks[index] > 0)
                continue;

            bool findPos = true;
            int indexP = 0;// index suffix
            // Index _blankSize ends each row of the check, so all 16 cells per row are tested while
            // indexP runs through 16 rows.
            for (int i = 0; i <= _blankSize; i++)
            {
                if (i == _blankSize)
                {
                    indexP++;
                    if (indexP == _blankSize)
                        break;

                    i = -1;
                    continue;
                }
                int index2 = (r + indexP) * col + c + i;
                if (masks[index2] > 0)
                {
                    findPos = false;
                    break;
                }
            }

            if (findPos)
            {
                blankInfos.Add(new BlankInfo(r, c));
            }
        }

        int sundryTypeNum = System.Enum.GetValues(typeof(ObstacleType)).Length;

        // Places at most as many as requested and as candidates exist; a null cell uses up an
        // attempt but leaves its candidate in the list.
        int instancCount = Math.Min(newCount, blankInfos.Count);
        while (instancCount > 0)
        {
            instancCount--;
            int index = Random.Range(0, blankInfos.Count);

            int i = blankInfos[index].row;
            int j = blankInfos[index].col;

            NavCell cell = navMesh.GetBuildingCell(i, j);
            if (cell != null)
            {
                // Random.Range with ints excludes the upper bound, so the type runs from 1 to the
                // number of ObstacleType values.
                int sundryType = Random.Range(1, sundryTypeNum + 1);
                int blockSize = GetObstacleDefines(sundryType).ObstacleSize;

                Vector3 pos = Vector3.zero;
                // Offsets half the obstacle size from the cell corner on x and z to centre it.
                pos.x = cell.TopLeft.x + blockSize * 0.5f;
                pos.z = cell.BottomRight.z + blockSize * 0.5f;
                SundryBase container = CreateSundry(role, tileMap, pos, sundryType);
                container.id = UidTool.Instance.GetUIDInfo(UidTool.UIDType.sundry).cursundryUidUid;
                UidTool.Instance.GetUIDInfo(UidTool.UIDType.sundry).UseBuildingUid(container.id);
                container.PutOnNavMesh(navMesh);

                // Removes the used candidate and every other one within blockSize rows and
                // columns, e.g. a size 3 obstacle at row 20, column 40 removes candidates in rows
                // 17 to 23 and columns 37 to 43.
                blankInfos.RemoveAt(index);
                int j1 = i - blockSize;
                int i1 = j - blockSize;
                int i2 = i + blockSize;
                int j2 = j + blockSize;


                for (int idx = 0; idx < blankInfos.Count; idx++)
                {
                    if (blankInfos[idx].row >= j1 && blankInfos[idx].row <= i2 && blankInfos[idx].col >= i1 && blankInfos[idx].col <= j2)
                    {
                        // Stepping idx back keeps the element that shifted into this slot from
                        // being skipped.
                        blankInfos.RemoveAt(idx);
                        idx--;
                    }
                }
            }

            if (blankInfos.Count == 0)
                break;
        }
    }

    /// <summary>
    /// Obstacle and block sizes come from the definition for this type; the sundry is initialised
    /// and added to the list before it is returned.
    /// </summary>
    public SundryBase CreateSundry(Role role, TileMap tileMap, Vector3 pos, int sundryType)
    {
        SundryBase sundryBase = new SundryBase(
            role,
            tileMap,
            pos,
            sundryType,
            GetObstacleDefines(sundryType).ObstacleSize,
            GetObstacleDefines(sundryType).BlockSize);
        sundryBase.Init();
        _sundryList.Add(sundryBase);

        return sundryBase;
    }

    /// <summary>
    /// Recreates each saved sundry at its recorded x and z, lets the record fill in its state, then
    /// places it on the nav mesh; unlike CreateNewSundry, no uid is taken from UidTool here.
    /// </summary>
    public void LoadSundry(Role role, TileMap tileMap, MsgDataList<Record.RecordSundry> recordSundries)
    {
        NavMesh navMesh = Level.Instance.gameScene.GetNavMesh();

        foreach (Record.RecordSundry recordSundry in recordSundries)
        {
            Vector3 pos = Vector3.zero;
            pos.x = recordSundry.Position_x;
            pos.z = recordSundry.Position_z;
            SundryBase container = CreateSundry(role, tileMap, pos, recordSundry.SundryType);
            container.LoadFromRecord(recordSundry);
            container.PutOnNavMesh(navMesh);
        }
    }

    public void RemoveSundry(SundryBase sundry)
    {
        _sundryList.Remove(sundry);
    }

    public List<SundryBase> SundryList
    {
        get
        {
            return _sundryList;
        }
    }

    /// <summary>
    /// Linear search returning the first sundry with this id, or null when none matches.
    /// </summary>
    public SundryBase GetSundry(int uid)
    {
        for (int i = 0; i < _sundryList.Count; i++)
        {
            if (_sundryList[i].id == uid)
                return _sundryList[i];
        }

        return null;
    }

    public ObstacleDefines GetObstacleDefines(int sundryType)
    {
        return CharacterDefineData.Instance.Manager.ObstacleDefinesData.GetPropertyByKeyName((ObstacleType)sundryType);
    }

    public void Update()
    {
        for (int i = 0; i < _sundryList.Count; i++)
        {
            _sundryList[i].Run();
        }
    }
}
