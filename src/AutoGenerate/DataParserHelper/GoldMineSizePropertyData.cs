/*
 * Converts db_gold_mineSize rows into GoldMineSizeProperty records and writes or reads them as a
 * counted block in a MemoryStream. Rows collect in db_manager via FillDbData, and WriteProperties
 * turns them into GoldMineSizePropertyList. Serialize and DeSerialize pair up, so a block written
 * by one can be read back by the other.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class GoldMineSizePropertyData : DataBase
	{
		public db_gold_mineSize_manager db_manager = new db_gold_mineSize_manager ();
		public List<GoldMineSizeProperty> GoldMineSizePropertyList = new List<GoldMineSizeProperty>();
	
		public GoldMineSizePropertyData ():base(){
		}
	
		public GoldMineSizePropertyData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			foreach (db_gold_mineSize db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			GoldMineSizePropertyList.Clear ();
			List<db_gold_mineSize> dbList = db_manager.GetDataList ();
			foreach (db_gold_mineSize db in dbList) {
				GoldMineSizeProperty p = new GoldMineSizeProperty();
				p.FillByDb(db);
				GoldMineSizePropertyList.Add (p);
			}
		}
	
		public GoldMineSizeProperty GetPropertyByKeyName(int key)
		{
			GoldMineSizeProperty p = GoldMineSizePropertyList.Find(tmp=>tmp.Level == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			// The count goes out as a 16-bit short ahead of the records, so only lists of up to
			// 32767 entries have a count that fits and reads back unchanged.
			RecordHelper.WriteShort(stream, (short) GoldMineSizePropertyList.Count);
			foreach (GoldMineSizeProperty record in GoldMineSizePropertyList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			int size = RecordHelper.ReadShort(stream);
			GoldMineSizePropertyList = new List<GoldMineSizeProperty>();
			for (int i = 0; i < size; i++)
			{
				GoldMineSizeProperty record = new GoldMineSizeProperty();
				// Each record reads its own fields from the current stream position.
				record.DeSerialize(stream);
				GoldMineSizePropertyList.Add(record);
			}
		}
	}
}
