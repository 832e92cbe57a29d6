/*
 * Holds db_hero_mage rows in db_manager and the HeroMageProperty records built from them in
 * HeroMagePropertyList. Records are looked up by Level and carried through a MemoryStream as a
 * short count followed by each record's own bytes.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class HeroMagePropertyData : DataBase
	{
		public db_hero_mage_manager db_manager = new db_hero_mage_manager ();
		public List<HeroMageProperty> HeroMagePropertyList = new List<HeroMageProperty>();
	
		public HeroMagePropertyData ():base(){
		}
	
		public HeroMagePropertyData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			foreach (db_hero_mage db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			// Clearing first lets this be called again after more FillDbData calls without
			// duplicating earlier records.
			HeroMagePropertyList.Clear ();
			List<db_hero_mage> dbList = db_manager.GetDataList ();
			foreach (db_hero_mage db in dbList) {
				HeroMageProperty p = new HeroMageProperty();
				p.FillByDb(db);
				HeroMagePropertyList.Add (p);
			}
		}
	
		public HeroMageProperty GetPropertyByKeyName(int key)
		{
			HeroMageProperty p = HeroMagePropertyList.Find(tmp=>tmp.Level == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream, (short) HeroMagePropertyList.Count);
			foreach (HeroMageProperty record in HeroMagePropertyList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			int size = RecordHelper.ReadShort(stream);
			// DeSerialize fills only HeroMagePropertyList, and db_manager keeps whatever rows it
			// had. A later WriteProperties call therefore replaces the deserialized records with
			// ones built from those rows.
			HeroMagePropertyList = new List<HeroMageProperty>();
			for (int i = 0; i < size; i++)
			{
				HeroMageProperty record = new HeroMageProperty();
				record.DeSerialize(stream);
				HeroMagePropertyList.Add(record);
			}
		}
	}
}
