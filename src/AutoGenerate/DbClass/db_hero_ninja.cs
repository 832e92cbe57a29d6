/*
 * Plain record for one hero level. db_hero_ninja_manager finds it by Level and ignores HeroTitle.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_hero_ninja : db_base
    {

		
		public int Level;
		
		public HeroTitle HeroTitle;
		
		public int Life;
		
		public int Dps;
		
		public int DamagePerAttack;
		
		public float AttackPerSecond;
		
		public int Exp;
		
		public int Speed;
		
		public float CuringSpeed;
		

    }
}
