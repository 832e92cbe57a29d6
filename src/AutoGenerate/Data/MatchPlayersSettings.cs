/*
 * Holds one match settings row, an int ID and two floats copied from a db_MatchPlayers record, and
 * writes or reads them through a MemoryStream in the order ID, FameAttacker, FameDelta.
 */
using System;
using System.IO;
using UnityEngine;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
	[Serializable]
	public class MatchPlayersSettings : PropertyBase
	{
		public int ID;

		public float FameAttacker;

		public float FameDelta;

		public MatchPlayersSettings()
		{
		}

		public void FillByDb(db_base data)
		{
			// A record of any other type makes temp null, and the next line throws.
			db_MatchPlayers temp = data as db_MatchPlayers;
			this.ID = temp.ID;
			this.FameAttacker = temp.FameAttacker;
			this.FameDelta = temp.FameDelta;
		}
		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, this.ID);	
			RecordHelper.WriteFloat(stream, this.FameAttacker);	
			RecordHelper.WriteFloat(stream, this.FameDelta);	
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			this.ID = RecordHelper.ReadInt(stream);
			this.FameAttacker = RecordHelper.ReadFloat(stream);
			this.FameDelta = RecordHelper.ReadFloat(stream);
		}
	}
}
