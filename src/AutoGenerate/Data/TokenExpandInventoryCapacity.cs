/*
 * Pairs an ID with an expansion token cost copied from a db_TokenExpandInventory record, and
 * writes or reads the pair as two ints, ID first.
 */
using System;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class TokenExpandInventoryCapacity : PropertyBase
	{
		public Int32 ID;
		public Int32 ExpandTokenCost;

		public void FillByDb(db_base data)
		{
			// Any other record type leaves d null, so the next line throws.
			db_TokenExpandInventory d = data as db_TokenExpandInventory;
			ID = d.ID;
			ExpandTokenCost = d.ExpandTokenCost;
		}

		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, ID);
			RecordHelper.WriteInt(stream, ExpandTokenCost);
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			ID = RecordHelper.ReadInt(stream);
			ExpandTokenCost = RecordHelper.ReadInt(stream);
		}
	}
}
