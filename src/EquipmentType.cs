/// <summary>
/// The special items, each made for one hero: the hero-only equipment types of EquipType.
/// </summary>
enum EquipmentType
{
    DrunkWineType = AutoGenerate.Type.EquipType.SwordmanOnlyType,
    RoseType = AutoGenerate.Type.EquipType.PriestOnlyType,
    MiracleType = AutoGenerate.Type.EquipType.MageOnlyType,
    GhostLaurelType = AutoGenerate.Type.EquipType.NinjaOnlyType,
}
