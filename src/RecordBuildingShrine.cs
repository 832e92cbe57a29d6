/// <summary>
/// Declares a shrine record type adding nothing to RecordBuildingBase.
/// </summary>
class RecordBuildingShrine : RecordBuildingBase
{

}
