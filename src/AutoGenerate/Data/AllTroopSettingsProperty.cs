/*
 * Holds one troop type's settings, loaded from a db_troop_settings row via FillByDb or from a byte
 * stream via DeSerialize, and written by Serialize. The record has no arrays or strings. It is
 * twelve int writes and five float writes in declaration order, with enums cast to int. Serialize
 * and DeSerialize must list the fields in the same order, since the stream holds values only.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region troop_settings
    [System.Serializable]
    public class AllTroopSettingsProperty : PropertyBase
    {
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
        public TargetType TroopSelfType;
        public UnitScale TroopUnitScale;
        public float BeatBackRemove;
        public float BeatBackPauseTime;
        public float FavoriteAdvantage;
        public float SizeAdjust;

        public AllTroopSettingsProperty()
        {
        }

        /// <summary>
        /// The `as` cast makes m null for any other row type, so the first access throws and leaves
        /// the fields unchanged.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_troop_settings;
            TroopName = m.TroopName;
            HousingSpace = m.HousingSpace;
            TrainingTime = m.TrainingTime;
            Speed = m.Speed;
            Range = m.Range;
            BarracksLevelRequired = m.BarracksLevelRequired;
            TargetType = m.TargetType;
            DamageType = m.DamageType;
            Favorite = m.Favorite;
            BulletName = m.BulletName;
            TargetValue = m.TargetValue;
            TroopSelfType = m.TroopSelfType;
            TroopUnitScale = m.TroopUnitScale;
            BeatBackRemove = m.BeatBackRemove;
            BeatBackPauseTime = m.BeatBackPauseTime;
            FavoriteAdvantage = m.FavoriteAdvantage;
            SizeAdjust = m.SizeAdjust;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, (int)TroopName);
            RecordHelper.WriteInt(stream, HousingSpace);
            RecordHelper.WriteInt(stream, TrainingTime);
            RecordHelper.WriteInt(stream, Speed);
            // Range is the only float before the last four values. It must stay paired with
            // ReadFloat at the same position when reading.
            RecordHelper.WriteFloat(stream, Range);
            RecordHelper.WriteInt(stream, BarracksLevelRequired);
            RecordHelper.WriteInt(stream, (int)TargetType);
            RecordHelper.WriteInt(stream, (int)DamageType);
            RecordHelper.WriteInt(stream, (int)Favorite);
            RecordHelper.WriteInt(stream, (int)BulletName);
            RecordHelper.WriteInt(stream, TargetValue);
            // TroopSelfType also uses the TargetType enum and is cast back with it in DeSerialize.
            RecordHelper.WriteInt(stream, (int)TroopSelfType);
            RecordHelper.WriteInt(stream, (int)TroopUnitScale);
            RecordHelper.WriteFloat(stream, BeatBackRemove);
            RecordHelper.WriteFloat(stream, BeatBackPauseTime);
            RecordHelper.WriteFloat(stream, FavoriteAdvantage);
            RecordHelper.WriteFloat(stream, SizeAdjust);
        }

        public override void DeSerialize(MemoryStream stream)
        {
            // Assumes the stream is positioned at the start of a troop record written by
            // Serialize. Reading begins with TroopName and consumes the fields in the same order
            // they were written.
            TroopName = (TroopName)RecordHelper.ReadInt(stream);
            HousingSpace = RecordHelper.ReadInt(stream);
            TrainingTime = RecordHelper.ReadInt(stream);
            Speed = RecordHelper.ReadInt(stream);
            Range = RecordHelper.ReadFloat(stream);
            BarracksLevelRequired = RecordHelper.ReadInt(stream);
            TargetType = (TargetType)RecordHelper.ReadInt(stream);
            DamageType = (DamageType)RecordHelper.ReadInt(stream);
            Favorite = (Favorite)RecordHelper.ReadInt(stream);
            BulletName = (BulletName)RecordHelper.ReadInt(stream);
            TargetValue = RecordHelper.ReadInt(stream);
            TroopSelfType = (TargetType)RecordHelper.ReadInt(stream);
            TroopUnitScale = (UnitScale)RecordHelper.ReadInt(stream);
            BeatBackRemove = RecordHelper.ReadFloat(stream);
            BeatBackPauseTime = RecordHelper.ReadFloat(stream);
            FavoriteAdvantage = RecordHelper.ReadFloat(stream);
            SizeAdjust = RecordHelper.ReadFloat(stream);
        }
    }
    #endregion
}
