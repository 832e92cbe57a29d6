/*
 * Per-level values for this skill, with HeroTitle and int damage, distance, width and speed
 * fields, found by Level in its manager.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_skill_energywave : db_base
    {

		
		public int Level;
		
		public HeroTitle HeroTitle;
		
		public int Number;
		
		public int Damage;
		
		public int AttackDistance;

		
		public int Width;
		
		public int WaveSpeed;
		
		public int RechargeTime;
		
		public int BattlefieldCoolDown;
		

    }
}
