/*
 * Holds one activity quest record and moves it between a db_activityQuest_define row (via
 * FillByDb) and a binary stream (via Serialize and DeSerialize). Scalars are written one after
 * another in declaration order. Each of the four arrays is written as a short element count
 * followed by its elements, so the reader can allocate an array of exactly that size before
 * filling it. Both methods must keep the same field order for a stream to read back correctly.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region activityQuest_define
    [System.Serializable]
    public class ActivityQuestDefine : PropertyBase
    {
        public long Id;
        public bool Activation;
        public QuestSortType QuestSortType;
        public string StartTime;
        public int PeriodTime;
        public int RepeatNum;
        public int MainBuildingLvLimitMin;
        public int MainBuildingLvLimitMax;
        public int[] Targets;
        public long[] NextQuests;
        public int BonusGold;
        public int BonusEnergy;
        public int BonusCrystal;
        public int[] BonusSoldierTypes;
        public int[] BonusSoldierNums;
        public string TitleId;
        public string DescriptionId;

        public ActivityQuestDefine()
        {
        }

        /// <summary>
        /// Takes each field from the matching db row, and the array fields receive whatever arrays
        /// the row's members return. If a non-matching db_base type is passed, the `as` cast gives
        /// null and the first read of m throws.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_activityQuest_define;
            Id = m.Id;
            Activation = m.Activation;
            QuestSortType = m.QuestSortType;
            StartTime = m.StartTime;
            PeriodTime = m.PeriodTime;
            RepeatNum = m.RepeatNum;
            MainBuildingLvLimitMin = m.MainBuildingLvLimitMin;
            MainBuildingLvLimitMax = m.MainBuildingLvLimitMax;
            Targets = m.Targets;
            NextQuests = m.NextQuests;
            BonusGold = m.BonusGold;
            BonusEnergy = m.BonusEnergy;
            BonusCrystal = m.BonusCrystal;
            BonusSoldierTypes = m.BonusSoldierTypes;
            BonusSoldierNums = m.BonusSoldierNums;
            TitleId = m.TitleId;
            DescriptionId = m.DescriptionId;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteLong(stream, Id);
            RecordHelper.WriteBool(stream, Activation);
            RecordHelper.WriteInt(stream, (int)QuestSortType);
            RecordHelper.WriteString(stream, StartTime);
            RecordHelper.WriteInt(stream, PeriodTime);
            RecordHelper.WriteInt(stream, RepeatNum);
            RecordHelper.WriteInt(stream, MainBuildingLvLimitMin);
            RecordHelper.WriteInt(stream, MainBuildingLvLimitMax);
            // Arrays are length-prefixed with a 16-bit count. Each array must be non-null here,
            // since reading Length on null throws, and should hold at most 32767 items for the
            // count to survive the cast. Example: Targets = {5, 9} writes the short 2, then the
            // ints 5 and 9.
            RecordHelper.WriteShort(stream, (short)Targets.Length);
            foreach (int subItem in Targets)
            {
                RecordHelper.WriteInt(stream, subItem);
            }
            // NextQuests elements are longs, so each uses the wider write, matching ReadLong in
            // DeSerialize.
            RecordHelper.WriteShort(stream, (short)NextQuests.Length);
            foreach (long subItem in NextQuests)
            {
                RecordHelper.WriteLong(stream, subItem);
            }
            RecordHelper.WriteInt(stream, BonusGold);
            RecordHelper.WriteInt(stream, BonusEnergy);
            RecordHelper.WriteInt(stream, BonusCrystal);
            // BonusSoldierTypes and BonusSoldierNums each carry their own count, so the stream
            // stores their two lengths independently.
            RecordHelper.WriteShort(stream, (short)BonusSoldierTypes.Length);
            foreach (int subItem in BonusSoldierTypes)
            {
                RecordHelper.WriteInt(stream, subItem);
            }
            RecordHelper.WriteShort(stream, (short)BonusSoldierNums.Length);
            foreach (int subItem in BonusSoldierNums)
            {
                RecordHelper.WriteInt(stream, subItem);
            }
            RecordHelper.WriteString(stream, TitleId);
            RecordHelper.WriteString(stream, DescriptionId);
        }

        public override void DeSerialize(MemoryStream stream)
        {
            Id = RecordHelper.ReadLong(stream);
            Activation = RecordHelper.ReadBool(stream);
            QuestSortType = (QuestSortType)RecordHelper.ReadInt(stream);
            StartTime = RecordHelper.ReadString(stream);
            PeriodTime = RecordHelper.ReadInt(stream);
            RepeatNum = RecordHelper.ReadInt(stream);
            MainBuildingLvLimitMin = RecordHelper.ReadInt(stream);
            MainBuildingLvLimitMax = RecordHelper.ReadInt(stream);
            // Reads the short count that Serialize wrote and sizes the array from it. A count of
            // zero gives an empty array and skips the loop, so the next field is read straight
            // after the count.
            var TargetsCount = RecordHelper.ReadShort(stream);
            Targets = new int[TargetsCount];
            for (int i = 0; i < TargetsCount; ++i)
            {
                Targets[i] = RecordHelper.ReadInt(stream);
            }
            var NextQuestsCount = RecordHelper.ReadShort(stream);
            NextQuests = new long[NextQuestsCount];
            for (int i = 0; i < NextQuestsCount; ++i)
            {
                NextQuests[i] = RecordHelper.ReadLong(stream);
            }
            BonusGold = RecordHelper.ReadInt(stream);
            BonusEnergy = RecordHelper.ReadInt(stream);
            BonusCrystal = RecordHelper.ReadInt(stream);
            var BonusSoldierTypesCount = RecordHelper.ReadShort(stream);
            BonusSoldierTypes = new int[BonusSoldierTypesCount];
            for (int i = 0; i < BonusSoldierTypesCount; ++i)
            {
                BonusSoldierTypes[i] = RecordHelper.ReadInt(stream);
            }
            var BonusSoldierNumsCount = RecordHelper.ReadShort(stream);
            BonusSoldierNums = new int[BonusSoldierNumsCount];
            for (int i = 0; i < BonusSoldierNumsCount; ++i)
            {
                BonusSoldierNums[i] = RecordHelper.ReadInt(stream);
            }
            TitleId = RecordHelper.ReadString(stream);;
            DescriptionId = RecordHelper.ReadString(stream);;
        }
    }
    #endregion
}
