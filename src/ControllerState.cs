/// <summary>
/// Command ids given to ControllerBase.Command by units that do not know which controller they
/// drive. Each value is the same command in every controller that takes it: Attack is
/// AutoAttackTarget for soldiers and heroes, BackHome is Move2Camp for soldiers and Move2Home for
/// villagers, Teleport is TeleportTo/Teleport, Destroy sends the hero at the building in its
/// command parameters (ForceAttackTo).
/// </summary>
class ControllerState
{
    public static class CMD
    {
        public const int Patrol = (int)ControllerVillager.CommandType.Patrol;
        public const int BackHome = (int)ControllerSoldier.CommandType.Move2Camp;
        public const int Attack = (int)ControllerSoldier.CommandType.AutoAttackTarget;
        public const int PatrolCamp = (int)ControllerSoldier.CommandType.PatrolCamp;
        public const int Teleport = (int)ControllerSoldier.CommandType.TeleportTo;
        public const int Destroy = (int)ControllerHero.CommandType.ForceAttackTo;
    }
}

/// <summary>
/// Attack orders of the rally skill: ATTACK sends a soldier at the target set with
/// SetAttackBuildingTarget, HERO_ATTACK_SKILL_COMMAND forces the hero onto the building in its
/// command parameters.
/// </summary>
enum Command_Type
{
    ATTACK = ControllerSoldier.CommandType.AttackTarget,
    HERO_ATTACK_SKILL_COMMAND = ControllerHero.CommandType.ForceAttackTo,
}

/// <summary>
/// The hero commands that play the first and second skill animation.
/// </summary>
enum HeroStatus
{
    SKILL_1 = ControllerHero.CommandType.PlaySkillAnim,
    SKILL_2 = ControllerHero.CommandType.PlaySkillAnim2,
}
