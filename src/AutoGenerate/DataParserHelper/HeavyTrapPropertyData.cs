/*
 * Turns db_heavy_trap rows into HeavyTrapProperty records, finds them by Level and writes or reads
 * them as a counted block. db_manager holds the rows given to FillDbData. HeavyTrapPropertyList
 * holds the records that WriteProperties or DeSerialize produce.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class HeavyTrapPropertyData : DataBase
	{
		public db_heavy_trap_manager db_manager = new db_heavy_trap_manager ();
		public List<HeavyTrapProperty> HeavyTrapPropertyList = new List<HeavyTrapProperty>();
	
		public HeavyTrapPropertyData ():base(){
		}
	
		public HeavyTrapPropertyData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			foreach (db_heavy_trap db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			HeavyTrapPropertyList.Clear ();
			List<db_heavy_trap> dbList = db_manager.GetDataList ();
			foreach (db_heavy_trap db in dbList) {
				HeavyTrapProperty p = new HeavyTrapProperty();
				p.FillByDb(db);
				HeavyTrapPropertyList.Add (p);
			}
		}
	
		public HeavyTrapProperty GetPropertyByKeyName(int key)
		{
			// With records at levels 1, 2 and 2 and a key of 2, Find returns the first level-2
			// record, in the order that db_manager.GetDataList produced.
			HeavyTrapProperty p = HeavyTrapPropertyList.Find(tmp=>tmp.Level == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream, (short) HeavyTrapPropertyList.Count);
			foreach (HeavyTrapProperty record in HeavyTrapPropertyList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			// The short count read here must match what Serialize wrote, or the loop reads too few
			// or too many records.
			int size = RecordHelper.ReadShort(stream);
			HeavyTrapPropertyList = new List<HeavyTrapProperty>();
			for (int i = 0; i < size; i++)
			{
				HeavyTrapProperty record = new HeavyTrapProperty();
				record.DeSerialize(stream);
				HeavyTrapPropertyList.Add(record);
			}
		}
	}
}
