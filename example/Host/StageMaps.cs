// The stage (PvE) maps: the game's map editor (--scene editor) saves them (BuildingMap.Flush2File) as
// Resources/MapData/<name>.txt, which the attack scene loads. Here each map starts as plain text in
// Resources/MapData/maps/<name>.txt, one building a line (type name, level, x, z, gold, mana), and the host has the
// game's own BuildingMap write the map file from it; a map the editor saved since is newer and stays.
using System;
using System.Globalization;
using System.IO;
using AutoGenerate.Type;
using UnityEngine;

static class StageMaps
{
    public const string MapsFolder = "MapData/maps";

    /// <summary>Writes Resources/MapData/name.txt for every map text newer than it.</summary>
    public static void Update(string resourcesFolder)
    {
        string folder = Path.Combine(resourcesFolder, MapsFolder);
        if (!Directory.Exists(folder))
        {
            return;
        }
        foreach (string text in Directory.GetFiles(folder, "*.txt"))
        {
            string file = Path.Combine(resourcesFolder, "MapData", Path.GetFileName(text));
            if (!File.Exists(file) || File.GetLastWriteTimeUtc(file) < File.GetLastWriteTimeUtc(text))
            {
                Write(text, file);
            }
        }
    }

    static void Write(string text, string file)
    {
        var map = new BuildingMap();
        foreach (string line in File.ReadAllLines(text))
        {
            string[] cells = line.Split('\t');
            if (line.StartsWith("#", StringComparison.Ordinal) || cells.Length < 6)
            {
                continue;
            }
            var record = new BuildingRecord();
            record.buildingType = (byte)(BuildingType)Enum.Parse(typeof(BuildingType), cells[0]);
            record.level = short.Parse(cells[1], CultureInfo.InvariantCulture);
            record.position = new Vector3(Number(cells[2]), 0f, Number(cells[3]));
            record.gold = Number(cells[4]);
            record.mana = Number(cells[5]);
            map.GetBuildingRecords().Add(record);
        }
        map.Flush2File(file, false);
    }

    static float Number(string cell)
    {
        return float.Parse(cell, CultureInfo.InvariantCulture);
    }
}
