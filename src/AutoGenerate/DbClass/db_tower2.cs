/*
 * One tower2 row matched on Level by db_tower2_manager; TargetType and DamageType hold enum
 * values, and the rest are int or float numbers that stay zero until set.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_tower2 : db_base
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
    }
}
