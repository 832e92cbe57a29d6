/*
 * Plain record for one hero level, keyed by Level in db_hero_swordman_manager. HeroTitle plays no
 * part in that lookup.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_hero_swordman : db_base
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
