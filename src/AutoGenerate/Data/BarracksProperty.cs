/*
 * Holds one barracks level record of seven ints. FillByDb fills it from a db_barracks row,
 * DeSerialize fills it from a stream, and Serialize writes it in declaration order. Serialize and
 * DeSerialize must keep that order, because the stream stores values only.
 */
using AutoGenerate.Type;
using AutoGenerate.DbClass;
using System.IO;

namespace AutoGenerate.Data
{
    #region barracks
    [System.Serializable]
    public class BarracksProperty : PropertyBase
    {
        public int Level;
        public int Hitpoints;
        public int UpgradingCostMana;
        public int UpgradingTime;
        public int QueueLength;
        public int MainBuildingLv;
        public int Exp;

        public BarracksProperty()
        {
        }

        /// <summary>
        /// The `as` cast makes m null for any other row type, so the first access throws before any
        /// field is set.
        /// </summary>
        public void FillByDb(db_base data)
        {
            var m = data as db_barracks;
            Level = m.Level;
            Hitpoints = m.Hitpoints;
            UpgradingCostMana = m.UpgradingCostMana;
            UpgradingTime = m.UpgradingTime;
            QueueLength = m.QueueLength;
            MainBuildingLv = m.MainBuildingLv;
            Exp = m.Exp;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, Level);
            RecordHelper.WriteInt(stream, Hitpoints);
            RecordHelper.WriteInt(stream, UpgradingCostMana);
            RecordHelper.WriteInt(stream, UpgradingTime);
            RecordHelper.WriteInt(stream, QueueLength);
            RecordHelper.WriteInt(stream, MainBuildingLv);
            RecordHelper.WriteInt(stream, Exp);
        }

        /// <summary>
        /// Reads the seven ints in the same order Serialize writes them, starting with Level.
        /// </summary>
        public override void DeSerialize(MemoryStream stream)
        {
            Level = RecordHelper.ReadInt(stream);
            Hitpoints = RecordHelper.ReadInt(stream);
            UpgradingCostMana = RecordHelper.ReadInt(stream);
            UpgradingTime = RecordHelper.ReadInt(stream);
            QueueLength = RecordHelper.ReadInt(stream);
            MainBuildingLv = RecordHelper.ReadInt(stream);
            Exp = RecordHelper.ReadInt(stream);
        }
    }
    #endregion
}
