/*
 * Keeps db_gold_storageSize rows in db_manager and turns them into GoldStorageSizeProperty records
 * that can be looked up by Level or streamed. The call order is FillDbData, then WriteProperties,
 * then lookups or Serialize. DeSerialize is the alternative route, filling the list directly from
 * bytes.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class GoldStorageSizePropertyData : DataBase
	{
		public db_gold_storageSize_manager db_manager = new db_gold_storageSize_manager ();
		public List<GoldStorageSizeProperty> GoldStorageSizePropertyList = new List<GoldStorageSizeProperty>();
	
		public GoldStorageSizePropertyData ():base(){
		}
	
		public GoldStorageSizePropertyData(DataManager manager):base(manager){
		}
		
		/// <summary>
		/// Every element of dbs must be a db_gold_storageSize. Rows are passed to db_manager one by
		/// one, and how a repeated row is handled is left to that manager.
		/// </summary>
		public override void FillDbData (List<db_base> dbs)
		{
			foreach (db_gold_storageSize db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			GoldStorageSizePropertyList.Clear ();
			List<db_gold_storageSize> dbList = db_manager.GetDataList ();
			foreach (db_gold_storageSize db in dbList) {
				GoldStorageSizeProperty p = new GoldStorageSizeProperty();
				p.FillByDb(db);
				GoldStorageSizePropertyList.Add (p);
			}
		}
	
		public GoldStorageSizeProperty GetPropertyByKeyName(int key)
		{
			GoldStorageSizeProperty p = GoldStorageSizePropertyList.Find(tmp=>tmp.Level == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream, (short) GoldStorageSizePropertyList.Count);
			foreach (GoldStorageSizeProperty record in GoldStorageSizePropertyList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			// If the count read back is negative, the loop runs zero times and the list ends up
			// empty.
			int size = RecordHelper.ReadShort(stream);
			GoldStorageSizePropertyList = new List<GoldStorageSizeProperty>();
			for (int i = 0; i < size; i++)
			{
				GoldStorageSizeProperty record = new GoldStorageSizeProperty();
				record.DeSerialize(stream);
				GoldStorageSizePropertyList.Add(record);
			}
		}
	}
}
