/*
 * Carries the scale, shadow and position values for one level of a db_tower2Size record. FillByDb
 * copies each column. Serialize writes Level as an int followed by ten floats, and DeSerialize
 * reads that exact int-then-ten-floats sequence back in the same order.
 */
using System;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class Tower2SizeProperty : PropertyBase
	{
		public Int32 Level;
		public Single ScaleX;
		public Single ScaleY;
		public Single ShadowScaleX;
		public Single ShadowScaleY;
		public Single ShadowPosX;
		public Single ShadowPosY;
		public Single ShadowPosZ;
		public Single PosX;
		public Single PosY;
		public Single PosZ;

		public void FillByDb(db_base data)
		{
			// Any other record type leaves d null, so the next line throws.
			db_tower2Size d = data as db_tower2Size;
			Level = d.Level;
			ScaleX = d.ScaleX;
			ScaleY = d.ScaleY;
			ShadowScaleX = d.ShadowScaleX;
			ShadowScaleY = d.ShadowScaleY;
			ShadowPosX = d.ShadowPosX;
			ShadowPosY = d.ShadowPosY;
			ShadowPosZ = d.ShadowPosZ;
			PosX = d.PosX;
			PosY = d.PosY;
			PosZ = d.PosZ;
		}

		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, Level);
			RecordHelper.WriteFloat(stream, ScaleX);
			RecordHelper.WriteFloat(stream, ScaleY);
			RecordHelper.WriteFloat(stream, ShadowScaleX);
			RecordHelper.WriteFloat(stream, ShadowScaleY);
			RecordHelper.WriteFloat(stream, ShadowPosX);
			RecordHelper.WriteFloat(stream, ShadowPosY);
			RecordHelper.WriteFloat(stream, ShadowPosZ);
			RecordHelper.WriteFloat(stream, PosX);
			RecordHelper.WriteFloat(stream, PosY);
			RecordHelper.WriteFloat(stream, PosZ);
		}

		/// <summary>
		/// Order and types must match Serialize exactly. One misplaced read leaves each later field
		/// holding a neighbour's value.
		/// </summary>
		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			Level = RecordHelper.ReadInt(stream);
			ScaleX = RecordHelper.ReadFloat(stream);
			ScaleY = RecordHelper.ReadFloat(stream);
			ShadowScaleX = RecordHelper.ReadFloat(stream);
			ShadowScaleY = RecordHelper.ReadFloat(stream);
			ShadowPosX = RecordHelper.ReadFloat(stream);
			ShadowPosY = RecordHelper.ReadFloat(stream);
			ShadowPosZ = RecordHelper.ReadFloat(stream);
			PosX = RecordHelper.ReadFloat(stream);
			PosY = RecordHelper.ReadFloat(stream);
			PosZ = RecordHelper.ReadFloat(stream);
		}
	}
}
