/*
 * Per-level values for this skill plus a HeroTitle, looked up by Level in
 * db_skill_guardian_manager.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_skill_guardian : db_base
    {

		
		public int Level;
		
		public HeroTitle HeroTitle;
		
		public int Number;
		
		public int LastTime;
		
		public int GuardianRadius;

		
		public int RechargeTime;
		
		public int BattlefieldCoolDown;
		

    }
}
