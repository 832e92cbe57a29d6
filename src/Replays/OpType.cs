/*
 * Names the kinds of replay operation, numbered implicitly from zero in declaration order.
 */
namespace Replays
{
    enum OpType
    {
        /// <summary>
        /// Empty is zero, so a default OpType value reads as Empty.
        /// </summary>
        Empty,
        DropSoldier,
        DropHero,
        DropSkill,
        MoveHero,
        SelBuilding,

        DropClanTroop,
        KillUnit,

        // New in unity2d version
        DestroyBuilding,
        MoveTo,
        AttackTarget,
        TrapExplode,
    }
}
