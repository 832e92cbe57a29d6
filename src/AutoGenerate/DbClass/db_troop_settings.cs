/*
 * Per-troop settings row keyed by its TroopName enum rather than a level, mixing int, float and
 * enum fields.
 */
using AutoGenerate.Type;

namespace AutoGenerate.DbClass
{
    public class db_troop_settings : db_base
    {
        /// <summary>
        /// db_troop_settings_manager compares its lookup key with this enum value.
        /// </summary>
        public TroopName TroopName;
        public int HousingSpace;
        public int TrainingTime;
        public int Speed;
        public float Range;
        public int BarracksLevelRequired;
        public TargetType TargetType;
        public DamageType DamageType;
        public Favorite Favorite;
        public BulletName BulletName;
        public int TargetValue;
        /// <summary>
        /// This field reuses the TargetType enum that the TargetType field above also uses.
        /// </summary>
        public TargetType TroopSelfType;
        public UnitScale TroopUnitScale;
        public float BeatBackRemove;
        public float BeatBackPauseTime;
        public float FavoriteAdvantage;
        public float SizeAdjust;
    }
}
