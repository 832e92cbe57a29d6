/*
 * Holds one building level row of six ints. FillByDb copies it from a db_research_center record.
 * Serialize writes the ints in declaration order and DeSerialize reads them back in that same
 * order.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class ResearchCenterProperty : PropertyBase
	{
        public System.Int32 Level;

        public System.Int32 Hitpoints;

        public System.Int32 UpgradingCostMana;

        public System.Int32 UpgradingTime;

        public System.Int32 MainBuildingLv;

        public System.Int32 Exp;

		public ResearchCenterProperty() { }

		public void FillByDb(db_base data)
		{
			// The `as` cast yields null for a different row type, and the first assignment then
			// throws NullReferenceException.
			db_research_center temp = data as db_research_center;
			this.Level = temp.Level;
			this.Hitpoints = temp.Hitpoints;
			this.UpgradingCostMana = temp.UpgradingCostMana;
			this.UpgradingTime = temp.UpgradingTime;
			this.MainBuildingLv = temp.MainBuildingLv;
			this.Exp = temp.Exp;
		}
        public override void Serialize(MemoryStream stream)
        {
            // Every field is an int, so the stream records no field boundaries; order alone
            // decides which value lands where.
            RecordHelper.WriteInt(stream, this.Level);
            RecordHelper.WriteInt(stream, this.Hitpoints);
            RecordHelper.WriteInt(stream, this.UpgradingCostMana);
            RecordHelper.WriteInt(stream, this.UpgradingTime);
            RecordHelper.WriteInt(stream, this.MainBuildingLv);
            RecordHelper.WriteInt(stream, this.Exp);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // The order here must match Serialize field for field; Level is expected first.
            this.Level = RecordHelper.ReadInt(stream);
            this.Hitpoints = RecordHelper.ReadInt(stream);
            this.UpgradingCostMana = RecordHelper.ReadInt(stream);
            this.UpgradingTime = RecordHelper.ReadInt(stream);
            this.MainBuildingLv = RecordHelper.ReadInt(stream);
            this.Exp = RecordHelper.ReadInt(stream);
        }
	}
}
