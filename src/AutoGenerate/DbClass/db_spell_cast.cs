/*
 * One spell_cast row of seven int fields; db_spell_cast_manager matches lookups on its Level.
 */
namespace AutoGenerate.DbClass
{
    public class db_spell_cast : db_base
    {
        public int Level;
        public int Hitpoints;
        public int UpgradingCostGold;
        public int UpgradingTime;
        public int SpellCapacity;
        public int MainBuildingLv;
        public int Exp;
    }
}
