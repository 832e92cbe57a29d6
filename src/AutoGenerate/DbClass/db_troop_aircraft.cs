/*
 * One aircraft row keyed by Level in db_troop_aircraft_manager; every field is an int except
 * AttackPerSecond, a float.
 */
namespace AutoGenerate.DbClass
{
    public class db_troop_aircraft : db_base
    {
        public int Level;
        public int Life;
        public int Dps;
        public int DamagePerAttack;
        public float AttackPerSecond;
        public int TrainingCost;
        public int ResearchCost;
        public int LaboratoryLevelRequired;
        public int ResearchTime;
    }
}
