/// <summary>
/// Other names the base-building code gives the home base's mode; each is
/// SceneBase.GameModeType.Building, the mode of SceneBuilding.
/// </summary>
static class GameMode
{
    public const SceneBase.GameModeType BuildingMode = SceneBase.GameModeType.Building;
    public const SceneBase.GameModeType LiveMode = SceneBase.GameModeType.Building;
    public const SceneBase.GameModeType Original = SceneBase.GameModeType.Building;
    public const SceneBase.GameModeType SinglePvE = SceneBase.GameModeType.Building;
    public const SceneBase.GameModeType SinglePVE = SceneBase.GameModeType.Building;
    public const SceneBase.GameModeType World = SceneBase.GameModeType.Building;
}
