/*
 * Per-level record of int and float fields plus a HeroTitle enum. db_hero_priest_manager looks it
 * up by Level.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_hero_priest : db_base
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
