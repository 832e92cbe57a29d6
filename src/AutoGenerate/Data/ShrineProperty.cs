/*
 * Holds one building level row of eight ints. FillByDb copies it from a db_shrine record.
 * Serialize writes the ints in declaration order and DeSerialize reads them back in that same
 * order.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class ShrineProperty : PropertyBase
	{
        public System.Int32 Level;

        public System.Int32 Hitpoints;

        public System.Int32 UpgradingCostMana;

        public System.Int32 UpgradingTime;

        public System.Int32 HeroCapacity;

        public System.Int32 MainBuildingLv;

        public System.Int32 HealPerSecond;

        public System.Int32 Exp;

		public ShrineProperty() { }

		public void FillByDb(db_base data)
		{
			// The `as` cast yields null for any other row type, and the next line then throws
			// NullReferenceException.
			db_shrine temp = data as db_shrine;
			this.Level = temp.Level;
			this.Hitpoints = temp.Hitpoints;
			this.UpgradingCostMana = temp.UpgradingCostMana;
			this.UpgradingTime = temp.UpgradingTime;
			this.HeroCapacity = temp.HeroCapacity;
			this.MainBuildingLv = temp.MainBuildingLv;
			this.HealPerSecond = temp.HealPerSecond;
			this.Exp = temp.Exp;
		}
        public override void Serialize(MemoryStream stream)
        {
            // All eight values are ints, so the format has no markers between them; adding a field
            // means adding it at the same position in both stream methods.
            RecordHelper.WriteInt(stream, this.Level);
            RecordHelper.WriteInt(stream, this.Hitpoints);
            RecordHelper.WriteInt(stream, this.UpgradingCostMana);
            RecordHelper.WriteInt(stream, this.UpgradingTime);
            RecordHelper.WriteInt(stream, this.HeroCapacity);
            RecordHelper.WriteInt(stream, this.MainBuildingLv);
            RecordHelper.WriteInt(stream, this.HealPerSecond);
            RecordHelper.WriteInt(stream, this.Exp);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // Reads the values back in the order they were written. Swapping two lines here, such
            // as HeroCapacity and MainBuildingLv, would swap their values without any error.
            this.Level = RecordHelper.ReadInt(stream);
            this.Hitpoints = RecordHelper.ReadInt(stream);
            this.UpgradingCostMana = RecordHelper.ReadInt(stream);
            this.UpgradingTime = RecordHelper.ReadInt(stream);
            this.HeroCapacity = RecordHelper.ReadInt(stream);
            this.MainBuildingLv = RecordHelper.ReadInt(stream);
            this.HealPerSecond = RecordHelper.ReadInt(stream);
            this.Exp = RecordHelper.ReadInt(stream);
        }
	}
}
