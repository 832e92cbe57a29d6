using System;
using System.IO;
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
        TableDataBuilder.Update(resources);
        UnityEngine.Engine.ResourcesPath = resources;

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
}
