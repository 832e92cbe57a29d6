/*
 * Holds one help entry: an int id and two strings. It is filled from a record of type help and
 * written to or read from a MemoryStream as id, title, description.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class OptionHelp : PropertyBase
	{
        public System.Int32 id;

        public System.String title;

        public System.String description;

		public OptionHelp() { }

		public void FillByDb(db_base data)
		{
			// If data is not a help record, temp is null and the next access throws
			// NullReferenceException.
			help temp = data as help;
			this.id = temp.id;
			this.title = temp.title;
			this.description = temp.description;
		}
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, this.id);
            // The two strings are written title first; DeSerialize depends on that order to tell
            // them apart.
            RecordHelper.WriteString(stream, this.title);
            RecordHelper.WriteString(stream, this.description);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.id = RecordHelper.ReadInt(stream);
            this.title = RecordHelper.ReadString(stream);
            this.description = RecordHelper.ReadString(stream);
        }
	}
}
