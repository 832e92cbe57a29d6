/*
 * Holds one row of scale, shadow and position data for the map center at a given level, copied
 * from a db_map_centerSize record. Serialize and DeSerialize exchange it with a MemoryStream as
 * Level, an int, followed by ten floats in declaration order. FillByDb, the two stream methods and
 * the field list need to be edited together.
 */
using System;
using System.IO;
using UnityEngine;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
	[Serializable]
	public class MapCenterSizeProperty : PropertyBase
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

		public MapCenterSizeProperty()
		{
		}

		public void FillByDb(db_base data)
		{
			// The as-cast returns null for any record that is not a db_map_centerSize, and the
			// next line then throws.
			db_map_centerSize temp = data as db_map_centerSize;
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
		public override void Serialize(System.IO.MemoryStream stream)
		{
			// Level is written as an int and every other field as a float. A field changed to int
			// would need the matching ReadInt below, not just a new write here.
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
