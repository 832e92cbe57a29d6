/*
 * Holds one activity quest target record, filled from a db_activityQuestTarget_define row by
 * FillByDb or from a stream by DeSerialize. Serialize writes it as an int, an enum as int, a
 * string and an int, in that fixed order.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region activityQuestTarget_define
    [System.Serializable]
    public class ActivityQuestTargetDefine : PropertyBase
    {
        public int Id;
        public QuestTriggerType QuestTriggerType;
        public string Target;
        public int TargetNum;

        public ActivityQuestTargetDefine()
        {
        }

        /// <summary>
        /// The `as` cast gives null for any other row type, so the read of m.Id then throws.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_activityQuestTarget_define;
            Id = m.Id;
            QuestTriggerType = m.QuestTriggerType;
            Target = m.Target;
            TargetNum = m.TargetNum;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, Id);
            RecordHelper.WriteInt(stream, (int)QuestTriggerType);
            RecordHelper.WriteString(stream, Target);
            RecordHelper.WriteInt(stream, TargetNum);
        }

        public override void DeSerialize(MemoryStream stream)
        {
            Id = RecordHelper.ReadInt(stream);
            QuestTriggerType = (QuestTriggerType)RecordHelper.ReadInt(stream);
            Target = RecordHelper.ReadString(stream);;
            TargetNum = RecordHelper.ReadInt(stream);
        }
    }
    #endregion
}
