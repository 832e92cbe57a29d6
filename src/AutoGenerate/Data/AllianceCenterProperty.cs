/*
 * Holds one alliance center level record, loaded from a db_alliance_center row via FillByDb or
 * from a stream via DeSerialize, and written by Serialize. All nine fields are ints written and
 * read in declaration order, beginning with Level. Both methods must keep the same sequence for a
 * record to round-trip.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region alliance_center
    [System.Serializable]
    public class AllianceCenterProperty : PropertyBase
    {
        public int Level;
        public int Hitpoints;
        public int UpgradingCostGold;
        public int UpgradingTime;
        public int MainBuildingLv;
        public int GoldCapacity;
        public int ManaCapacity;
        public int TroopCapacity;
        public int Exp;

        public AllianceCenterProperty()
        {
        }

        /// <summary>
        /// Copies every field from the row. Any other db_base type makes the `as` cast return null,
        /// and the first access throws.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_alliance_center;
            Level = m.Level;
            Hitpoints = m.Hitpoints;
            UpgradingCostGold = m.UpgradingCostGold;
            UpgradingTime = m.UpgradingTime;
            MainBuildingLv = m.MainBuildingLv;
            GoldCapacity = m.GoldCapacity;
            ManaCapacity = m.ManaCapacity;
            TroopCapacity = m.TroopCapacity;
            Exp = m.Exp;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, Level);
            RecordHelper.WriteInt(stream, Hitpoints);
            RecordHelper.WriteInt(stream, UpgradingCostGold);
            RecordHelper.WriteInt(stream, UpgradingTime);
            RecordHelper.WriteInt(stream, MainBuildingLv);
            RecordHelper.WriteInt(stream, GoldCapacity);
            RecordHelper.WriteInt(stream, ManaCapacity);
            RecordHelper.WriteInt(stream, TroopCapacity);
            RecordHelper.WriteInt(stream, Exp);
        }

        /// <summary>
        /// Reads the nine ints back in the order Serialize wrote them. Because the stream holds
        /// values only, a shift of one field misassigns every field after it.
        /// </summary>
        public override void DeSerialize(MemoryStream stream)
        {
            Level = RecordHelper.ReadInt(stream);
            Hitpoints = RecordHelper.ReadInt(stream);
            UpgradingCostGold = RecordHelper.ReadInt(stream);
            UpgradingTime = RecordHelper.ReadInt(stream);
            MainBuildingLv = RecordHelper.ReadInt(stream);
            GoldCapacity = RecordHelper.ReadInt(stream);
            ManaCapacity = RecordHelper.ReadInt(stream);
            TroopCapacity = RecordHelper.ReadInt(stream);
            Exp = RecordHelper.ReadInt(stream);
        }
    }
    #endregion
}
