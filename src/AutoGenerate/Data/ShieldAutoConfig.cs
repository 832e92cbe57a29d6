/*
 * Holds two floats, DamagePercent and Length, copied from a db_auto_shield record. Both are
 * written to a MemoryStream and read back from it in that order.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class ShieldAutoConfig : PropertyBase
	{
        public System.Single DamagePercent;

        public System.Single Length;

		public ShieldAutoConfig() { }

		public void FillByDb(db_base data)
		{
			// The `as` cast returns null for any other row type, so the next line would throw
			// NullReferenceException.
			db_auto_shield temp = data as db_auto_shield;
			this.DamagePercent = temp.DamagePercent;
			this.Length = temp.Length;
		}
        public override void Serialize(MemoryStream stream)
        {
            // The record has no id field; it is just the two floats in this order.
            RecordHelper.WriteFloat(stream, this.DamagePercent);
            RecordHelper.WriteFloat(stream, this.Length);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.DamagePercent = RecordHelper.ReadFloat(stream);
            this.Length = RecordHelper.ReadFloat(stream);
        }
	}
}
