/// <summary>
/// Skill slots of a hero: ON is the first skill (index 0), PASSIVE the second (index 1), as
/// HeroBase.GetBufferedSkillMaxvAilableCount takes them.
/// </summary>
class SkillData
{
    public static class ParentType
    {
        public const int ON = 0;
        public const int PASSIVE = 1;
    }
}

/// <summary>
/// Hero-skill selections, by the HeroSkill id UnitManager keeps as the selection's sub type.
/// </summary>
enum SkillSelType
{
    Skill_sword_command = AutoGenerate.Type.HeroSkill.Command,
}
