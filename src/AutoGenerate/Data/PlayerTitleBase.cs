/*
 * Holds one title row: an int Id, a PlayerTitleType enum and two strings. FillByDb copies it from
 * a db_title record. Serialize writes the four fields in declaration order, with the enum stored
 * as an int, and DeSerialize reads them back in that order.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class PlayerTitleBase : PropertyBase
	{
        public System.Int32 Id;

        public AutoGenerate.Type.PlayerTitleType Type;

        public System.String MultiLanguage;

        public System.String TitleColor;

		public PlayerTitleBase() { }

		public void FillByDb(db_base data)
		{
			// A non-db_title argument makes temp null, so the first assignment would throw
			// NullReferenceException.
			db_title temp = data as db_title;
			this.Id = temp.Id;
			this.Type = temp.Type;
			this.MultiLanguage = temp.MultiLanguage;
			this.TitleColor = temp.TitleColor;
		}
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, this.Id);
            // The enum is written as its int value, so its numbering is part of the stored format.
            RecordHelper.WriteInt(stream, (int)this.Type);
            // MultiLanguage is written before TitleColor; both are strings, so swapping them on
            // one side alone would silently swap their values.
            RecordHelper.WriteString(stream, this.MultiLanguage);
            RecordHelper.WriteString(stream, this.TitleColor);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.Id = RecordHelper.ReadInt(stream);
            this.Type = (AutoGenerate.Type.PlayerTitleType)RecordHelper.ReadInt(stream);
            this.MultiLanguage = RecordHelper.ReadString(stream);
            this.TitleColor = RecordHelper.ReadString(stream);
        }
	}
}
