using System;
using System.IO;
using UnityEngine;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
	/// <summary>
	/// Display size record for a mana storage level: one int and ten floats, in the same layout as
	/// the other size records.
	/// </summary>
	[Serializable]
	public class ManaStorageSizeProperty : PropertyBase
	{
		public int Level;

		public float ScaleX;

		public float ScaleY;

		public float ShadowScaleX;

		public float ShadowScaleY;

		public float ShadowPosX;

		public float ShadowPosY;

		public float ShadowPosZ;

		public float PosX;

		public float PosY;

		public float PosZ;

		public ManaStorageSizeProperty()
		{
		}

		/// <summary>
		/// The cast to db_mana_storageSize returns null for any other row type, and the next line
		/// then throws.
		/// </summary>
		public void FillByDb(db_base data)
		{
			db_mana_storageSize temp = data as db_mana_storageSize;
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
		/// <summary>
		/// Serialized as int Level then ten floats. DeSerialize depends on this exact order.
		/// </summary>
		public override void Serialize(System.IO.MemoryStream stream)
		{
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

		/// <summary>
		/// Reads back the same eleven fields in write order, so a field added in only one method
		/// misaligns the rest.
		/// </summary>
		public override void DeSerialize(System.IO.MemoryStream stream)
		{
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
