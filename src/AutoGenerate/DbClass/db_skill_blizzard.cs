/*
 * Per-level values for this skill, with a HeroTitle enum and int and float fields.
 * db_skill_blizzard_manager finds a record by Level alone.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_skill_blizzard : db_base
    {

		
		public int Level;
		
		public HeroTitle HeroTitle;
		
		public int Number;
		
		public int DamagePerWave;
		
		public int CastDistance;

		
		public int AttackRadius;
		
		public int RechargeTime;
		
		public int WaveNumber;
		
		public float TimeInterval;
		
		public int BattlefieldCoolDown;
		

    }
}
