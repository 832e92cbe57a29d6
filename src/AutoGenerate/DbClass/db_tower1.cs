/*
 * One tower1 row, found by Level in db_tower1_manager; unlike db_tower2 through db_tower7, it has
 * no Rate field.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_tower1 : db_base
    {
        /// <summary>
        /// GeDbByKey in db_tower1_manager compares its key against this field.
        /// </summary>
        public int Level;
        public int Hitpoints;
        public int UpgradingCostGold;
        public int UpgradingTime;
        public int MainBuildingLv;
        public TargetType TargetType;
        public DamageType DamageType;
        public int Dps;
        public int Range;
        public float Radius;
        public int AoeLimit;
        public int Exp;
        public float AttackPerSecond;
    }
}
