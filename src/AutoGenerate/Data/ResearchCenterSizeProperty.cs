/*
 * Holds one per-level size row: an int Level followed by ten floats covering scale, shadow scale,
 * shadow position and position. FillByDb copies the row from a db_research_centerSize record.
 * Serialize writes Level with WriteInt and then the ten floats in declaration order. DeSerialize
 * reads the eleven values back in the same sequence.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class ResearchCenterSizeProperty : PropertyBase
	{
        /// <summary>
        /// The only int; it leads the record, so a reader takes one int before the ten floats.
        /// </summary>
        public System.Int32 Level;

        public System.Single ScaleX;

        public System.Single ScaleY;

        public System.Single ShadowScaleX;

        public System.Single ShadowScaleY;

        public System.Single ShadowPosX;

        public System.Single ShadowPosY;

        public System.Single ShadowPosZ;

        public System.Single PosX;

        public System.Single PosY;

        public System.Single PosZ;

		public ResearchCenterSizeProperty() { }

		public void FillByDb(db_base data)
		{
			// A row that is not a db_research_centerSize makes temp null, so the next line throws
			// NullReferenceException.
			db_research_centerSize temp = data as db_research_centerSize;
			this.Level = temp.Level;
			this.ScaleX = temp.ScaleX;
			this.ScaleY = temp.ScaleY;
			this.ShadowScaleX = temp.ShadowScaleX;
			this.ShadowScaleY = temp.ShadowScaleY;
			this.ShadowPosX = temp.ShadowPosX;
			this.ShadowPosY = temp.ShadowPosY;
			this.ShadowPosZ = temp.ShadowPosZ;
			this.PosX = temp.PosX;
			this.PosY = temp.PosY;
			this.PosZ = temp.PosZ;
		}
        public override void Serialize(MemoryStream stream)
        {
            // Writes eleven values. Dropping or moving one float without the same change in
            // DeSerialize shifts the rest. For example, omitting ShadowScaleY would leave
            // ShadowPosX's value in ShadowScaleY.
            RecordHelper.WriteInt(stream, this.Level);
            RecordHelper.WriteFloat(stream, this.ScaleX);
            RecordHelper.WriteFloat(stream, this.ScaleY);
            RecordHelper.WriteFloat(stream, this.ShadowScaleX);
            RecordHelper.WriteFloat(stream, this.ShadowScaleY);
            RecordHelper.WriteFloat(stream, this.ShadowPosX);
            RecordHelper.WriteFloat(stream, this.ShadowPosY);
            RecordHelper.WriteFloat(stream, this.ShadowPosZ);
            RecordHelper.WriteFloat(stream, this.PosX);
            RecordHelper.WriteFloat(stream, this.PosY);
            RecordHelper.WriteFloat(stream, this.PosZ);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // Reads the eleven values in the order Serialize wrote them, starting from the
            // position where that record begins.
            this.Level = RecordHelper.ReadInt(stream);
            this.ScaleX = RecordHelper.ReadFloat(stream);
            this.ScaleY = RecordHelper.ReadFloat(stream);
            this.ShadowScaleX = RecordHelper.ReadFloat(stream);
            this.ShadowScaleY = RecordHelper.ReadFloat(stream);
            this.ShadowPosX = RecordHelper.ReadFloat(stream);
            this.ShadowPosY = RecordHelper.ReadFloat(stream);
            this.ShadowPosZ = RecordHelper.ReadFloat(stream);
            this.PosX = RecordHelper.ReadFloat(stream);
            this.PosY = RecordHelper.ReadFloat(stream);
            this.PosZ = RecordHelper.ReadFloat(stream);
        }
	}
}
