/// <summary>
/// Maps an integer building type, cast to AutoGenerate.Type.BuildingType, to a new record: Camp,
/// Barracks, ResearchCenter and Shrine each get their own record class, GoldMine and ManaSource
/// share RecordBuildingResource, and any other value falls back to RecordBuildingBase.
/// </summary>
internal class BuildingRecordFactory
{
	public static BuildingRecord CreateBuildingRecord(int buildingType)
	{
		AutoGenerate.Type.BuildingType buildingType2 = (AutoGenerate.Type.BuildingType)buildingType;
		if (buildingType2 == AutoGenerate.Type.BuildingType.Camp)
		{
			return new RecordBuildingCamp();
		}
		if (buildingType2 == AutoGenerate.Type.BuildingType.Barracks)
		{
			return new RecordBuildingBarracks();
		}
		if (buildingType2 == AutoGenerate.Type.BuildingType.ResearchCenter)
		{
			return new RecordBuildingResearchCenter();
		}
		if (buildingType2 == AutoGenerate.Type.BuildingType.Shrine)
		{
			return new RecordBuildingShrine();
		}
		if (buildingType2 == AutoGenerate.Type.BuildingType.GoldMine || buildingType2 == AutoGenerate.Type.BuildingType.ManaSource)
		{
			return new RecordBuildingResource();
		}
		return new RecordBuildingBase();
	}
}
