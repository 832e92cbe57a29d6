/*
 * Per-level values for this skill: a HeroTitle enum, a float AddDps, and int fields for counts and
 * times.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_skill_refraction : db_base
    {

		
		public int Level;
		
		public HeroTitle HeroTitle;
		
		public int Number;
		
		public float AddDps;
		
		public int ShieldNumber;

		
		public int LastTime;
		
		public int RechargeTime;
		
		public int BattlefieldCoolDown;
		

    }
}
