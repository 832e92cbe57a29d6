/*
 * Per-level values for this skill plus a HeroTitle. db_skill_command_manager looks records up by
 * Level only.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_skill_command : db_base
    {

		
		public int Level;
		
		public HeroTitle HeroTitle;
		
		public int Number;
		
		public int CastDistance;
		
		public float AddTroopHP;

		
		public int RechargeTime;
		
		public int BattlefieldCoolDown;
		

    }
}
