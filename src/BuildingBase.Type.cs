internal abstract partial class BuildingBase
{
    /// <summary>
    /// Building kinds the hero's controller looks for. The base has no doors and no patrol
    /// checkpoints, so those two match no building and the hero falls back to its shrine.
    /// </summary>
    public enum TYPE
    {
        WALL = AutoGenerate.Type.BuildingType.Wall,
        Shrine = AutoGenerate.Type.BuildingType.Shrine,
        Door = -1,
        Checkpoint = -2,
    }
}
