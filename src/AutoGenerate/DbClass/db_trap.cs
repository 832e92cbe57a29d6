/*
 * One trap row keyed by Level in db_trap_manager; it carries a single Damage and a float Delay
 * where the tower rows have Dps and AttackPerSecond.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_trap : db_base
    {
        public int Level;
        public int Hitpoints;
        public int UpgradingCostGold;
        public int UpgradingTime;
        public int MainBuildingLv;
        public TargetType TargetType;
        public DamageType DamageType;
        public int Damage;
        public int Range;
        public float Radius;
        public float Delay;
        public int AoeLimit;
        public int Exp;
    }
}
