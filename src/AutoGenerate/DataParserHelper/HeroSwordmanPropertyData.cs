/*
 * Converts db_hero_swordman rows into HeroSwordmanProperty records keyed by Level and serializes
 * them as a count plus records. Rows collect in db_manager through FillDbData, and WriteProperties
 * converts them into HeroSwordmanPropertyList. Serialize and DeSerialize then write and read that
 * list.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class HeroSwordmanPropertyData : DataBase
	{
		public db_hero_swordman_manager db_manager = new db_hero_swordman_manager ();
		public List<HeroSwordmanProperty> HeroSwordmanPropertyList = new List<HeroSwordmanProperty>();
	
		public HeroSwordmanPropertyData ():base(){
		}
	
		public HeroSwordmanPropertyData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			foreach (db_hero_swordman db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			// Rebuilding from an empty list means the result mirrors db_manager exactly, in
			// GetDataList order, with nothing left over from a previous call.
			HeroSwordmanPropertyList.Clear ();
			List<db_hero_swordman> dbList = db_manager.GetDataList ();
			foreach (db_hero_swordman db in dbList) {
				HeroSwordmanProperty p = new HeroSwordmanProperty();
				p.FillByDb(db);
				HeroSwordmanPropertyList.Add (p);
			}
		}
	
		public HeroSwordmanProperty GetPropertyByKeyName(int key)
		{
			HeroSwordmanProperty p = HeroSwordmanPropertyList.Find(tmp=>tmp.Level == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			// The count is narrowed to a short, so it stays correct only while the list holds
			// 32767 records or fewer.
			RecordHelper.WriteShort(stream, (short) HeroSwordmanPropertyList.Count);
			foreach (HeroSwordmanProperty record in HeroSwordmanPropertyList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			int size = RecordHelper.ReadShort(stream);
			HeroSwordmanPropertyList = new List<HeroSwordmanProperty>();
			for (int i = 0; i < size; i++)
			{
				// Each new record fills itself from the stream in turn.
				HeroSwordmanProperty record = new HeroSwordmanProperty();
				record.DeSerialize(stream);
				HeroSwordmanPropertyList.Add(record);
			}
		}
	}
}
