/*
 * Holds a camp's display sizes for one level: an int level followed by ten floats for scale,
 * shadow scale, shadow position and position. FillByDb copies them from a db_campSize record, and
 * Serialize and DeSerialize move them through a MemoryStream with RecordHelper in one shared field
 * order.
 */
using System;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.DataParserHelper;
using ICSharpCode.SharpZipLib.Zip.Compression;
using UnityEngine;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class CampSizeProperty : PropertyBase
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
    	
    	public CampSizeProperty()
    	{
    	}
    	
    	public void FillByDb(db_base data)
    	{
    		// A record of any other type leaves rec null, so the next line throws a
    		// NullReferenceException.
    		var rec = data as db_campSize;
			Level = rec.Level;
			ScaleX = rec.ScaleX;
			ScaleY = rec.ScaleY;
			ShadowScaleX = rec.ShadowScaleX;
			ShadowScaleY = rec.ShadowScaleY;
			ShadowPosX = rec.ShadowPosX;
			ShadowPosY = rec.ShadowPosY;
			ShadowPosZ = rec.ShadowPosZ;
			PosX = rec.PosX;
			PosY = rec.PosY;
			PosZ = rec.PosZ;

    	}
    	
    	public override void Serialize(MemoryStream stream)
    	{
			// Level goes out as an int and every later field as a float, and DeSerialize reads
			// back in the same int-then-float sequence. Changing a write type or position here
			// needs the matching change there.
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
    	
    	public override void DeSerialize(MemoryStream stream)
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
