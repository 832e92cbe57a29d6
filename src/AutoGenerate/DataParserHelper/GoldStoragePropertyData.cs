/*
 * Builds GoldStorageProperty records from db_gold_storage rows kept in db_manager and stores them
 * as a count followed by the records. The list is filled either by WriteProperties from the rows
 * or by DeSerialize from a stream.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class GoldStoragePropertyData : DataBase
	{
		public db_gold_storage_manager db_manager = new db_gold_storage_manager ();
		public List<GoldStorageProperty> GoldStoragePropertyList = new List<GoldStorageProperty>();
	
		public GoldStoragePropertyData ():base(){
		}
	
		public GoldStoragePropertyData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			foreach (db_gold_storage db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			GoldStoragePropertyList.Clear ();
			List<db_gold_storage> dbList = db_manager.GetDataList ();
			foreach (db_gold_storage db in dbList) {
				GoldStorageProperty p = new GoldStorageProperty();
				p.FillByDb(db);
				GoldStoragePropertyList.Add (p);
			}
		}
	
		public GoldStorageProperty GetPropertyByKeyName(int key)
		{
			GoldStorageProperty p = GoldStoragePropertyList.Find(tmp=>tmp.Level == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream, (short) GoldStoragePropertyList.Count);
			foreach (GoldStorageProperty record in GoldStoragePropertyList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			int size = RecordHelper.ReadShort(stream);
			// A fresh list replaces the old one instead of clearing it, so code still holding the
			// previous GoldStoragePropertyList reference keeps the old records.
			GoldStoragePropertyList = new List<GoldStorageProperty>();
			for (int i = 0; i < size; i++)
			{
				GoldStorageProperty record = new GoldStorageProperty();
				// Records must come back in the same order Serialize wrote them, because each one
				// reads its fields from wherever the previous record stopped.
				record.DeSerialize(stream);
				GoldStoragePropertyList.Add(record);
			}
		}
	}
}
