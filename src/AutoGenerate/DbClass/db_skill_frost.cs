/*
 * Per-level values for this skill plus a HeroTitle, found by Level in db_skill_frost_manager.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_skill_frost : db_base
    {

		
		public int Level;
		
		public HeroTitle HeroTitle;
		
		public int Number;
		
		public int FrostTime;
		
		public int CastDistance;

		
		public int RechargeTime;
		
		public int BattlefieldCoolDown;
		

    }
}
