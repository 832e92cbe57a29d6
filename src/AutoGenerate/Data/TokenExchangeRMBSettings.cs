/*
 * Keeps one exchange-rate row identified by ID, copied from a db_TokenExchangeRMB record, and
 * serializes it as an int ID followed by four floats. Serialize and DeSerialize share that fixed
 * order, and that order is the only thing tying stream positions to fields.
 */
using System;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class TokenExchangeRMBSettings : PropertyBase
	{
		public Int32 ID;
		public Single CrystalPoint;
		public Single RMBPoint;
		public Single CrystalReturnPoint;
		public Single VipPointReturnPoint;

		public void FillByDb(db_base data)
		{
			// Passing a record of another type leaves d null, so the ID copy throws.
			db_TokenExchangeRMB d = data as db_TokenExchangeRMB;
			ID = d.ID;
			CrystalPoint = d.CrystalPoint;
			RMBPoint = d.RMBPoint;
			CrystalReturnPoint = d.CrystalReturnPoint;
			VipPointReturnPoint = d.VipPointReturnPoint;
		}

		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, ID);
			RecordHelper.WriteFloat(stream, CrystalPoint);
			RecordHelper.WriteFloat(stream, RMBPoint);
			RecordHelper.WriteFloat(stream, CrystalReturnPoint);
			RecordHelper.WriteFloat(stream, VipPointReturnPoint);
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			ID = RecordHelper.ReadInt(stream);
			CrystalPoint = RecordHelper.ReadFloat(stream);
			RMBPoint = RecordHelper.ReadFloat(stream);
			CrystalReturnPoint = RecordHelper.ReadFloat(stream);
			VipPointReturnPoint = RecordHelper.ReadFloat(stream);
		}
	}
}
