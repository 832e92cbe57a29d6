/*
 * Holds one shop entry: an int ID, two floats and an int Cost. FillByDb copies it from a
 * db_shop_shield record. Serialize and DeSerialize move it through a MemoryStream in declaration
 * order, alternating int and float calls to match each field's type.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class ShieldShopConfig : PropertyBase
	{
        public System.Int32 ID;

        public System.Single Length;

        public System.Single CoolDown;

        public System.Int32 Cost;

		public ShieldShopConfig() { }

		public void FillByDb(db_base data)
		{
			// A row of another type leaves temp null, and the first assignment then throws
			// NullReferenceException.
			db_shop_shield temp = data as db_shop_shield;
			this.ID = temp.ID;
			this.Length = temp.Length;
			this.CoolDown = temp.CoolDown;
			this.Cost = temp.Cost;
		}
        public override void Serialize(MemoryStream stream)
        {
            // The sequence is int, float, float, int, and DeSerialize must use the same sequence
            // of kinds or every value after a mismatch is misread.
            RecordHelper.WriteInt(stream, this.ID);
            RecordHelper.WriteFloat(stream, this.Length);
            RecordHelper.WriteFloat(stream, this.CoolDown);
            RecordHelper.WriteInt(stream, this.Cost);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.ID = RecordHelper.ReadInt(stream);
            this.Length = RecordHelper.ReadFloat(stream);
            this.CoolDown = RecordHelper.ReadFloat(stream);
            this.Cost = RecordHelper.ReadInt(stream);
        }
	}
}
