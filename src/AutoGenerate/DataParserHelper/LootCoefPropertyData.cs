/*
 * Converts db_LootCoef rows into LootCoefProperty records and finds one by BuildingType. The
 * records are stored in a stream as a short count followed by each record. FillDbData loads rows
 * into db_manager, and WriteProperties builds LootCoefPropertyList from them.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class LootCoefPropertyData : DataBase
	{
		public db_LootCoef_manager db_manager = new db_LootCoef_manager ();
		public List<LootCoefProperty> LootCoefPropertyList = new List<LootCoefProperty>();
	
		public LootCoefPropertyData ():base(){
		}
	
		public LootCoefPropertyData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			// Each element is cast to db_LootCoef, and an element of another type throws
			// InvalidCastException.
			foreach (db_LootCoef db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			LootCoefPropertyList.Clear ();
			List<db_LootCoef> dbList = db_manager.GetDataList ();
			foreach (db_LootCoef db in dbList) {
				LootCoefProperty p = new LootCoefProperty();
				p.FillByDb(db);
				LootCoefPropertyList.Add (p);
			}
		}
	
		public LootCoefProperty GetPropertyByKeyName(global::AutoGenerate.Type.BuildingType key)
		{
			// Compares BuildingType values, so a second record with the same building type is
			// never returned by this lookup.
			LootCoefProperty p = LootCoefPropertyList.Find(tmp=>tmp.BuildingType == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			// The count narrows to a 16-bit short, so it holds at most 32767 records.
			RecordHelper.WriteShort(stream, (short) LootCoefPropertyList.Count);
			foreach (LootCoefProperty record in LootCoefPropertyList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			int size = RecordHelper.ReadShort(stream);
			LootCoefPropertyList = new List<LootCoefProperty>();
			for (int i = 0; i < size; i++)
			{
				LootCoefProperty record = new LootCoefProperty();
				record.DeSerialize(stream);
				LootCoefPropertyList.Add(record);
			}
		}
	}
}
