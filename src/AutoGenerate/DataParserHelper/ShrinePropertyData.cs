/*
 * Keeps shrine rows as ShrineProperty objects indexed by Level. db_shrine rows reach db_manager
 * through FillDbData, and WriteProperties converts them. The list travels through a MemoryStream
 * as a short count followed by each record, and DeSerialize rebuilds it in the same order.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Data;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
	[Serializable]
	public class ShrinePropertyData:DataBase
	{
		public db_shrine_manager db_manager = new db_shrine_manager();
		public List<ShrineProperty> ShrinePropertyList = new List<ShrineProperty>();
		public ShrinePropertyData()
		{
		}
		public ShrinePropertyData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// The foreach casts each element to db_shrine, so other row types throw.
			foreach(AutoGenerate.DbClass.db_shrine curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// Clearing keeps repeated calls from doubling the entries.
			ShrinePropertyList.Clear();
List<AutoGenerate.DbClass.db_shrine> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_shrine curDb in dbList)
{
				ShrineProperty curShrineProperty = new ShrineProperty();
				curShrineProperty.FillByDb(curDb);
				ShrinePropertyList.Add(curShrineProperty);}
		}
		public ShrineProperty GetPropertyByKeyName(int key)
		{
			// Gives the first entry at that Level, or the default value when none exists.
			var property = ShrinePropertyList.Find(tmp=>tmp.Level == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream,(short)ShrinePropertyList.Count);
			foreach(ShrineProperty curData in ShrinePropertyList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			// Reading stops after exactly count records, leaving the stream positioned after this
			// table.
			int count = RecordHelper.ReadShort(stream);
			ShrinePropertyList = new List<ShrineProperty>();
			for(int i=0;i<count;++i)
			{
				ShrineProperty curData = new ShrineProperty();
				curData.DeSerialize(stream);
				ShrinePropertyList.Add( curData );
			}
		}//DeSerialize
	}
}
