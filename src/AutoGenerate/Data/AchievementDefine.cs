/*
 * Holds one achievement record as plain public fields. FillByDb fills it from a
 * db_achievement_define row, DeSerialize fills it from a byte stream, and Serialize writes it back
 * out. The stream carries no field names or tags, so Serialize and DeSerialize must touch the
 * fields in the same order and with the same read and write calls for a record to round-trip. Enum
 * fields travel as their int values.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region achievement_define
    [System.Serializable]
    public class AchievementDefine : PropertyBase
    {
        public AchievementType Id;
        public int GroupId;
        public int PointValue;
        public RewardType RewardType1;
        public int RewardNum1;
        public RewardType RewardType2;
        public int RewardNum2;
        public TriggerType TriggerType;
        public string RequirementType;
        public CompareType CompareType;
        public int CompareValue;
        public int UnlockTitleId;

        public AchievementDefine()
        {
        }

        /// <summary>
        /// Copies every field from the database row. The `as` cast yields null for any other
        /// db_base subtype, so the first member access throws a NullReferenceException before any
        /// field is assigned.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_achievement_define;
            Id = m.Id;
            GroupId = m.GroupId;
            PointValue = m.PointValue;
            RewardType1 = m.RewardType1;
            RewardNum1 = m.RewardNum1;
            RewardType2 = m.RewardType2;
            RewardNum2 = m.RewardNum2;
            TriggerType = m.TriggerType;
            RequirementType = m.RequirementType;
            CompareType = m.CompareType;
            CompareValue = m.CompareValue;
            UnlockTitleId = m.UnlockTitleId;
        }

        public override void Serialize(MemoryStream stream)
        {
            // Enums go out as ints. Reordering or inserting a write here needs the same change at
            // the same position in DeSerialize.
            RecordHelper.WriteInt(stream, (int)Id);
            RecordHelper.WriteInt(stream, GroupId);
            RecordHelper.WriteInt(stream, PointValue);
            RecordHelper.WriteInt(stream, (int)RewardType1);
            RecordHelper.WriteInt(stream, RewardNum1);
            RecordHelper.WriteInt(stream, (int)RewardType2);
            RecordHelper.WriteInt(stream, RewardNum2);
            RecordHelper.WriteInt(stream, (int)TriggerType);
            RecordHelper.WriteString(stream, RequirementType);
            RecordHelper.WriteInt(stream, (int)CompareType);
            RecordHelper.WriteInt(stream, CompareValue);
            RecordHelper.WriteInt(stream, UnlockTitleId);
        }

        public override void DeSerialize(MemoryStream stream)
        {
            Id = (AchievementType)RecordHelper.ReadInt(stream);
            GroupId = RecordHelper.ReadInt(stream);
            PointValue = RecordHelper.ReadInt(stream);
            RewardType1 = (RewardType)RecordHelper.ReadInt(stream);
            RewardNum1 = RecordHelper.ReadInt(stream);
            RewardType2 = (RewardType)RecordHelper.ReadInt(stream);
            RewardNum2 = RecordHelper.ReadInt(stream);
            TriggerType = (TriggerType)RecordHelper.ReadInt(stream);
            RequirementType = RecordHelper.ReadString(stream);
            CompareType = (CompareType)RecordHelper.ReadInt(stream);
            CompareValue = RecordHelper.ReadInt(stream);
            UnlockTitleId = RecordHelper.ReadInt(stream);
        }
    }
    #endregion
}
