/*
 * Holds gold mine rows and the GoldMineProperty records built from them, and carries those records
 * through a stream. FillDbData hands rows to db_manager, and WriteProperties must run after it to
 * rebuild GoldMinePropertyList. GetPropertyByKeyName and Serialize both read that list.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class GoldMinePropertyData : DataBase
	{
		public db_gold_mine_manager db_manager = new db_gold_mine_manager ();
		public List<GoldMineProperty> GoldMinePropertyList = new List<GoldMineProperty>();
	
		public GoldMinePropertyData ():base(){
		}
	
		public GoldMinePropertyData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			foreach (db_gold_mine db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			// Clearing first makes a repeat call rebuild rather than append, so two calls over 4
			// stored rows still leave 4 records.
			GoldMinePropertyList.Clear ();
			List<db_gold_mine> dbList = db_manager.GetDataList ();
			foreach (db_gold_mine db in dbList) {
				GoldMineProperty p = new GoldMineProperty();
				p.FillByDb(db);
				GoldMinePropertyList.Add (p);
			}
		}
	
		public GoldMineProperty GetPropertyByKeyName(int key)
		{
			// Matches on Level; when no record has that level, Find gives the type's default value
			// instead of throwing.
			GoldMineProperty p = GoldMinePropertyList.Find(tmp=>tmp.Level == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream, (short) GoldMinePropertyList.Count);
			foreach (GoldMineProperty record in GoldMinePropertyList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			int size = RecordHelper.ReadShort(stream);
			GoldMinePropertyList = new List<GoldMineProperty>();
			for (int i = 0; i < size; i++)
			{
				GoldMineProperty record = new GoldMineProperty();
				record.DeSerialize(stream);
				GoldMinePropertyList.Add(record);
			}
		}
	}
}
