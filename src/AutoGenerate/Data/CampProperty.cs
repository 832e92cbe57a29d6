/*
 * Holds one camp level's stats as seven ints. FillByDb copies them from a db_camp record, and
 * Serialize and DeSerialize move them through a MemoryStream with RecordHelper in one fixed field
 * order, so a stream written by one reads back through the other.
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
	public class CampProperty : PropertyBase
	{  
		public int Level;
		public int Hitpoints;
		public int UpgradingCostMana;
		public int UpgradingTime;
		public int TroopCapacity;
		public int MainBuildingLv;
		public int Exp;
    	
    	public CampProperty()
    	{
    	}
    	
    	public void FillByDb(db_base data)
    	{
    		// The as-cast gives null for any record that is not a db_camp, and the next line then
    		// throws a NullReferenceException.
    		var rec = data as db_camp;
			Level = rec.Level;
			Hitpoints = rec.Hitpoints;
			UpgradingCostMana = rec.UpgradingCostMana;
			UpgradingTime = rec.UpgradingTime;
			TroopCapacity = rec.TroopCapacity;
			MainBuildingLv = rec.MainBuildingLv;
			Exp = rec.Exp;

    	}
    	
    	/// <summary>
    	/// This field order is the stored layout, so adding, removing or moving a field here needs
    	/// the same change in DeSerialize.
    	/// </summary>
    	public override void Serialize(MemoryStream stream)
    	{
			RecordHelper.WriteInt(stream, Level);
			RecordHelper.WriteInt(stream, Hitpoints);
			RecordHelper.WriteInt(stream, UpgradingCostMana);
			RecordHelper.WriteInt(stream, UpgradingTime);
			RecordHelper.WriteInt(stream, TroopCapacity);
			RecordHelper.WriteInt(stream, MainBuildingLv);
			RecordHelper.WriteInt(stream, Exp);
    	}
    	
    	public override void DeSerialize(MemoryStream stream)
    	{
			Level = RecordHelper.ReadInt(stream);
			Hitpoints = RecordHelper.ReadInt(stream);
			UpgradingCostMana = RecordHelper.ReadInt(stream);
			UpgradingTime = RecordHelper.ReadInt(stream);
			TroopCapacity = RecordHelper.ReadInt(stream);
			MainBuildingLv = RecordHelper.ReadInt(stream);
			Exp = RecordHelper.ReadInt(stream);
    	}
   }
}
