/*
 * Holds one row of coefficients, an int ID and seven floats. FillByDb copies the row from a
 * db_Coef record, and Serialize and DeSerialize pass it through a MemoryStream in one matching
 * field order.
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
	public class CoefSettings : PropertyBase
	{  
		public int ID;
		public float Wwin;
		public float Wdefeat;
		public float a;
		public float Uattack;
		public float Udefense;
		public float C1;
		public float C2;
    	
    	public CoefSettings()
    	{
    	}
    	
    	public void FillByDb(db_base data)
    	{
    		// The as-cast yields null for a record that is not a db_Coef, which makes the next
    		// assignment throw.
    		var rec = data as db_Coef;
			ID = rec.ID;
			Wwin = rec.Wwin;
			Wdefeat = rec.Wdefeat;
			a = rec.a;
			Uattack = rec.Uattack;
			Udefense = rec.Udefense;
			C1 = rec.C1;
			C2 = rec.C2;

    	}
    	
    	public override void Serialize(MemoryStream stream)
    	{
			RecordHelper.WriteInt(stream, ID);
			RecordHelper.WriteFloat(stream, Wwin);
			RecordHelper.WriteFloat(stream, Wdefeat);
			RecordHelper.WriteFloat(stream, a);
			RecordHelper.WriteFloat(stream, Uattack);
			RecordHelper.WriteFloat(stream, Udefense);
			RecordHelper.WriteFloat(stream, C1);
			RecordHelper.WriteFloat(stream, C2);
    	}
    	
    	public override void DeSerialize(MemoryStream stream)
    	{
			// Reads the ID int first and then the seven floats in Serialize's order, so the two
			// methods must change together.
			ID = RecordHelper.ReadInt(stream);
			Wwin = RecordHelper.ReadFloat(stream);
			Wdefeat = RecordHelper.ReadFloat(stream);
			a = RecordHelper.ReadFloat(stream);
			Uattack = RecordHelper.ReadFloat(stream);
			Udefense = RecordHelper.ReadFloat(stream);
			C1 = RecordHelper.ReadFloat(stream);
			C2 = RecordHelper.ReadFloat(stream);
    	}
   }
}
