/*
 * Holds one hero's settings record, loaded from a db_hero_settings row through FillByDb or from a
 * byte stream through DeSerialize, and written by Serialize. The stream format is positional: each
 * field is written in declaration order, with enums as ints and floats as floats. HeroSkills is
 * carried as a short count followed by that many strings. DeSerialize reads the same sequence, so
 * any added, removed or reordered field must change both methods together.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region hero_settings
    [System.Serializable]
    public class AllHeroSettingsProperty : PropertyBase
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

        public AllHeroSettingsProperty()
        {
        }

        /// <summary>
        /// Copies all fields from the row. If any other db_base type is passed, m is null and the
        /// first access throws before any field changes.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_hero_settings;
            HeroName = m.HeroName;
            HeroSkills = m.HeroSkills;
            HireCostType = m.HireCostType;
            HireCost = m.HireCost;
            Range = m.Range;
            ShrineLevelRequired = m.ShrineLevelRequired;
            TargetType = m.TargetType;
            DamageType = m.DamageType;
            Favorite = m.Favorite;
            BulletName = m.BulletName;
            TargetValue = m.TargetValue;
            HeroSelfType = m.HeroSelfType;
            TextID = m.TextID;
            HeroUnitScale = m.HeroUnitScale;
            BeatBackRemove = m.BeatBackRemove;
            BeatBackPauseTime = m.BeatBackPauseTime;
            FavoriteAdvantage = m.FavoriteAdvantage;
            SizeAdjust = m.SizeAdjust;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, (int)HeroName);
            // HeroSkills must be non-null here, since its Length is read. The count is cast to
            // short, so up to 32767 skills fit. Example: {"a", "b"} writes the short 2 followed by
            // the two strings.
            RecordHelper.WriteShort(stream, (short)HeroSkills.Length);
            foreach (string subItem in HeroSkills)
            {
                RecordHelper.WriteString(stream, subItem);
            }
            RecordHelper.WriteInt(stream, (int)HireCostType);
            RecordHelper.WriteInt(stream, HireCost);
            // Range and the four trailing tuning values are floats, each paired with ReadFloat at
            // the same position on the read side.
            RecordHelper.WriteFloat(stream, Range);
            RecordHelper.WriteInt(stream, ShrineLevelRequired);
            RecordHelper.WriteInt(stream, (int)TargetType);
            RecordHelper.WriteInt(stream, (int)DamageType);
            RecordHelper.WriteInt(stream, (int)Favorite);
            RecordHelper.WriteInt(stream, (int)BulletName);
            RecordHelper.WriteInt(stream, TargetValue);
            RecordHelper.WriteInt(stream, (int)HeroSelfType);
            RecordHelper.WriteString(stream, TextID);
            RecordHelper.WriteInt(stream, (int)HeroUnitScale);
            RecordHelper.WriteFloat(stream, BeatBackRemove);
            RecordHelper.WriteFloat(stream, BeatBackPauseTime);
            RecordHelper.WriteFloat(stream, FavoriteAdvantage);
            RecordHelper.WriteFloat(stream, SizeAdjust);
        }

        public override void DeSerialize(MemoryStream stream)
        {
            HeroName = (HeroName)RecordHelper.ReadInt(stream);
            // The count read here sizes the array. Zero yields an empty array and no string reads.
            var HeroSkillsCount = RecordHelper.ReadShort(stream);
            HeroSkills = new string[HeroSkillsCount];
            for (int i = 0; i < HeroSkillsCount; ++i)
            {
                HeroSkills[i] = RecordHelper.ReadString(stream);;
            }
            HireCostType = (CostType)RecordHelper.ReadInt(stream);
            HireCost = RecordHelper.ReadInt(stream);
            Range = RecordHelper.ReadFloat(stream);
            ShrineLevelRequired = RecordHelper.ReadInt(stream);
            TargetType = (TargetType)RecordHelper.ReadInt(stream);
            DamageType = (DamageType)RecordHelper.ReadInt(stream);
            Favorite = (Favorite)RecordHelper.ReadInt(stream);
            BulletName = (BulletName)RecordHelper.ReadInt(stream);
            TargetValue = RecordHelper.ReadInt(stream);
            // HeroSelfType shares the TargetType enum with the TargetType field, so both are cast
            // back from the same int form.
            HeroSelfType = (TargetType)RecordHelper.ReadInt(stream);
            TextID = RecordHelper.ReadString(stream);;
            HeroUnitScale = (UnitScale)RecordHelper.ReadInt(stream);
            BeatBackRemove = RecordHelper.ReadFloat(stream);
            BeatBackPauseTime = RecordHelper.ReadFloat(stream);
            FavoriteAdvantage = RecordHelper.ReadFloat(stream);
            SizeAdjust = RecordHelper.ReadFloat(stream);
        }
    }
    #endregion
}
