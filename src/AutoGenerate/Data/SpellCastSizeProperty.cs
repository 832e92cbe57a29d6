/*
 * Carries the scale, shadow and position values for one level of a db_spell_castSize record and
 * round-trips them through a MemoryStream. FillByDb copies each column. Serialize emits Level as
 * an int followed by ten floats, and DeSerialize reads exactly that int-then-ten-floats sequence
 * back into the same fields.
 */
using System;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class SpellCastSizeProperty : PropertyBase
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

		/// <summary>
		/// Downcasts with as. A record of any other type leaves d null, and the Level assignment
		/// throws before any field is set.
		/// </summary>
		public void FillByDb(db_base data)
		{
			db_spell_castSize d = data as db_spell_castSize;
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
		/// Level must be read first and as an int to match Serialize. Swapping any int and float
		/// read, or reordering the floats, leaves every later field with the wrong value.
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
