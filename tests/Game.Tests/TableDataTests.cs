/*
 * Checks the game's data tables against the tab-separated source rows kept in the repository. One
 * test rebuilds the tables from the rows, points the engine at that Resources folder and drains
 * the character-define loader, then reads back sample values from several tables. The other reads
 * the row files directly and checks that each gold or mana cost fits the storage a base can have
 * at the main-building level the row requires. Both find the folder through RepositoryResources,
 * which throws if no ancestor of the test output holds the rows folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AutoGenerate.DataParserHelper;
using Xunit;

[Collection("Engine")]
public class TableDataTests
{
    /// <summary>
    /// The repository's Resources folder, found upwards from the test's output folder.
    /// </summary>
    static string RepositoryResources()
    {
        // Walks from the output folder up to the filesystem root; the nearest ancestor whose
        // Resources folder holds the rows folder wins, so a Resources folder without rows is
        // passed over.
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string resources = Path.Combine(dir.FullName, "Resources");
            if (Directory.Exists(Path.Combine(resources, TableDataBuilder.RowsFolder)))
                return resources;
        }
        throw new DirectoryNotFoundException("Resources/" + TableDataBuilder.RowsFolder);
    }

    [Fact]
    public void TablesBuiltFromRowsLoadThroughCharacterDefineData()
    {
        string resources = RepositoryResources();
        // Update writes the tables built from the rows into this folder, and the engine path set
        // next is where the loader reads them.
        TableDataBuilder.Update(resources);
        UnityEngine.Engine.ResourcesPath = resources;

        // LoadData returns an enumerator; the empty loop runs it to its end on this thread, which
        // is why IsLoadComplete can be asserted right after.
        var load = CharacterDefineData.Instance.LoadData();
        while (load.MoveNext())
        {
        }

        Assert.True(CharacterDefineData.Instance.IsLoadComplete());
        DataManager tables = CharacterDefineData.Instance.Manager;
        Assert.Equal(1500, tables.MainBuildingPropertyData.GetPropertyByKeyName(1).Hitpoints);
        Assert.Equal(8, tables.BuildingDefinesData.GetPropertyByKeyName(AutoGenerate.Type.BuildingType.Main).BuildSize);
        Assert.Equal(700, tables.Tower5PropertyData.GetPropertyByKeyName(1).Hitpoints);
        Assert.Equal(45, tables.TroopFootmanPropertyData.GetPropertyByKeyName(1).Life);
        Assert.Equal(400, tables.HeroSwordmanPropertyData.GetPropertyByKeyName(1).Life);
        Assert.Equal(new[] { "EnergyWave", "Command" },
            tables.AllHeroSettingsPropertyData.GetPropertyByKeyName(AutoGenerate.Type.HeroName.Swordman).HeroSkills);
        // The last table of the file and the activity file read back whole only if every table
        // before them kept its place in the stream.
        Assert.Equal(1, tables.WorkerShackSizePropertyData.GetPropertyByKeyName(1).Level);
        Assert.Single(tables.ActivityQuestDefineData.ActivityQuestDefineList);
        Assert.Equal(1000, tables.ActivityQuestTargetDefineData.GetPropertyByKeyName(1001).TargetNum);
    }

    /// <summary>
    /// Every gold or mana cost of the rows fits what a base can hold at the main level the row needs
    /// (through its MainBuildingLv, research center, barracks, shrine or building's first level; a
    /// main upgrade at the level below): the main building's room plus its allowed storages at their
    /// best level there, as ResourceManager.GoldCapacity and ManaCapacity add them up.
    /// </summary>
    [Fact]
    public void EveryGoldOrManaCostFitsWhatTheBaseTheRowNeedsCanHold()
    {
        string folder = Path.Combine(RepositoryResources(), TableDataBuilder.RowsFolder);
        Func<string, List<Dictionary<string, string>>> rows = file =>
        {
            // Blank and '#' lines are dropped and the first remaining line is the header. Zip
            // pairs each cell with its column and cuts a row to the shorter of the two, while a
            // repeated column name makes ToDictionary throw.
            string[] lines = File.ReadAllLines(Path.Combine(folder, file + ".txt")).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
            return lines.Skip(1).Select(l => lines[0].Split('\t').Zip(l.Split('\t')).ToDictionary(c => c.First, c => c.Second)).ToList();
        };
        Func<string, string, int> mainLv = (file, level) => file == "db_main" ? 1 : int.Parse(rows(file).First(r => r["Level"] == level)["MainBuildingLv"]);
        Func<string, int, int> room = (res, lv) =>
        {
            // Rows are indexed by level, so level 3 reads the third row. With a main capacity of
            // 1000, a storage limit of 2 and a best storage of 500, the room is 1000 + 2 × 500 =
            // 2000.
            var main = rows("db_mainbuilding")[lv - 1];
            int best = rows("db_" + res.ToLower() + "_storage").Where(r => int.Parse(r["MainBuildingLv"]) <= lv).Max(r => int.Parse(r[res + "Capacity"]));
            return int.Parse(main[res + "Capacity"]) + int.Parse(main[res + "StorageLimit"]) * best;
        };
        foreach (string file in Directory.GetFiles(folder, "db_*.txt").Select(Path.GetFileNameWithoutExtension))
            foreach (var r in rows(file))
            {
                // The 1 keeps Max defined for rows with no requirement. A main-building row at
                // level L needs level L − 1, so level 1 yields 0 and the need still resolves to 1.
                var needs = new List<int> { 1 };
                if (file == "db_mainbuilding") needs.Add(int.Parse(r["Level"]) - 1);
                if (r.ContainsKey("MainBuildingLv")) needs.Add(int.Parse(r["MainBuildingLv"]));
                if (r.ContainsKey("LaboratoryLevelRequired")) needs.Add(mainLv("db_research_center", r["LaboratoryLevelRequired"]));
                if (r.ContainsKey("ShrineLevelRequired")) needs.Add(mainLv("db_shrine", r["ShrineLevelRequired"]));
                // The lookbehind splits camel case, so a value like WorkerShack looks up the
                // level-1 row of db_worker_shack.
                if (r.ContainsKey("BuildingType")) needs.Add(mainLv("db_" + Regex.Replace(r["BuildingType"], "(?<=[a-z])(?=[A-Z])", "_").ToLower(), "1"));
                if (file.StartsWith("db_troop_") && file != "db_troop_settings")
                    needs.Add(mainLv("db_barracks", rows("db_troop_settings").First(t => "db_troop_" + t["TroopName"].ToLower() == file)["BarracksLevelRequired"]));
                foreach (string column in r.Keys.Where(c => c.Contains("Cost") && !c.EndsWith("Type")))
                {
                    // The resource comes from a Gold or Mana suffix on the column, else from the
                    // column's own Type column, else from CostType, else Mana for troop files.
                    // Costs in any other resource are not checked.
                    string res = column.EndsWith("Gold") || column.EndsWith("Mana") ? column.Substring(column.Length - 4)
                        : r.GetValueOrDefault(column + "Type", r.GetValueOrDefault("CostType", file.StartsWith("db_troop_") ? "Mana" : ""));
                    if (res == "Gold" || res == "Mana")
                        Assert.True(int.Parse(r[column]) <= room(res, needs.Max()), file + " " + string.Join(" ", r.Values) + ": " + column);
                }
            }
    }
}
