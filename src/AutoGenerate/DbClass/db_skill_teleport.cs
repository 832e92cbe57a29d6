/*
 * A row keyed by Level in db_skill_teleport_manager, with a HeroTitle enum and five int fields.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_skill_teleport : db_base
    {
        public int Level;
        public HeroTitle HeroTitle;
        public int Number;
        public int RechargeTime;
        public int DeployRange;
        public int BattlefieldCoolDown;
    }
}
