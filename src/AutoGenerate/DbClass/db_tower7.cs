/*
 * One tower7 row matched on Level by db_tower7_manager; it has the same fields as db_tower2
 * through db_tower6 plus a float PauseTime after AttackPerSecond.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_tower7 : db_base
    {
        public int Level;
        public int Hitpoints;
        public int UpgradingCostGold;
        public int UpgradingTime;
        public int MainBuildingLv;
        public TargetType TargetType;
        public DamageType DamageType;
        public int Dps;
        public int Range;
        public int Rate;
        public float Radius;
        public int AoeLimit;
        public int Exp;
        public float AttackPerSecond;
        public float PauseTime;
    }
}
