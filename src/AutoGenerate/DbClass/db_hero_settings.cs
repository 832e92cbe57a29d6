/*
 * Per-hero record with no level field, looked up by its HeroName enum. HeroSkills is a string
 * array, so one record can carry several entries. The TargetType enum types both TargetType and
 * HeroSelfType.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_hero_settings : db_base
    {

		
		public HeroName HeroName;
		
		public string[] HeroSkills;
		
		public CostType HireCostType;
		
		public int HireCost;
		
		public float Range;

		
		public int ShrineLevelRequired;
		
		public TargetType TargetType;
		
		public DamageType DamageType;
		
		public Favorite Favorite;
		
		public BulletName BulletName;
		
		public int TargetValue;
		
		public TargetType HeroSelfType;
		
		public string TextID;
		
		public UnitScale HeroUnitScale;
		
		public float BeatBackRemove;
		
		public float BeatBackPauseTime;
		
		public float FavoriteAdvantage;
		
		public float SizeAdjust;
	

    }
}
