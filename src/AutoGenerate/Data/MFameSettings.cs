/*
 * Holds one fame settings row, an int ID and two floats copied from a db_mFame record, and writes
 * or reads them as a flat record in the fixed order ID, PlayerFameFormFame, mFame.
 */
using System;
using System.IO;
using UnityEngine;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
	[Serializable]
	public class MFameSettings : PropertyBase
	{
		public int ID;

		public float PlayerFameFormFame;

		public float mFame;

		public MFameSettings()
		{
		}

		public void FillByDb(db_base data)
		{
			// If data is not a db_mFame, the as-cast gives null and the next line throws a
			// NullReferenceException.
			db_mFame temp = data as db_mFame;
			this.ID = temp.ID;
			this.PlayerFameFormFame = temp.PlayerFameFormFame;
			this.mFame = temp.mFame;
		}
		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, this.ID);	
			RecordHelper.WriteFloat(stream, this.PlayerFameFormFame);	
			RecordHelper.WriteFloat(stream, this.mFame);	
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			this.ID = RecordHelper.ReadInt(stream);
			this.PlayerFameFormFame = RecordHelper.ReadFloat(stream);
			this.mFame = RecordHelper.ReadFloat(stream);
		}
	}
}
