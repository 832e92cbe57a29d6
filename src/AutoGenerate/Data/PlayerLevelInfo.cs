/*
 * Holds one player level row of Level and Exp. It is copied from a db_playerLevelData record and
 * written to or read from a MemoryStream as two ints, Level first.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class PlayerLevelInfo : PropertyBase
	{
        public System.Int32 Level;

        public System.Int32 Exp;

		public PlayerLevelInfo() { }

		public void FillByDb(db_base data)
		{
			// The `as` cast yields null for a different row type, and the next line then throws
			// NullReferenceException.
			db_playerLevelData temp = data as db_playerLevelData;
			this.Level = temp.Level;
			this.Exp = temp.Exp;
		}
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, this.Level);
            RecordHelper.WriteInt(stream, this.Exp);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.Level = RecordHelper.ReadInt(stream);
            this.Exp = RecordHelper.ReadInt(stream);
        }
	}
}
