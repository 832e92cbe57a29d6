/*
 * Converts db_hero_ninja rows into HeroNinjaProperty records, looks them up by Level and writes or
 * reads them through a stream. Rows reach db_manager through FillDbData. WriteProperties then
 * rebuilds HeroNinjaPropertyList, which the lookup and Serialize use.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class HeroNinjaPropertyData : DataBase
	{
		public db_hero_ninja_manager db_manager = new db_hero_ninja_manager ();
		public List<HeroNinjaProperty> HeroNinjaPropertyList = new List<HeroNinjaProperty>();
	
		public HeroNinjaPropertyData ():base(){
		}
	
		public HeroNinjaPropertyData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			// Each element is cast to db_hero_ninja, and a mismatched element throws
			// InvalidCastException.
			foreach (db_hero_ninja db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			HeroNinjaPropertyList.Clear ();
			List<db_hero_ninja> dbList = db_manager.GetDataList ();
			foreach (db_hero_ninja db in dbList) {
				HeroNinjaProperty p = new HeroNinjaProperty();
				p.FillByDb(db);
				HeroNinjaPropertyList.Add (p);
			}
		}
	
		public HeroNinjaProperty GetPropertyByKeyName(int key)
		{
			HeroNinjaProperty p = HeroNinjaPropertyList.Find(tmp=>tmp.Level == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			// For 3 records the stream receives the short 3 followed by each record's bytes, and
			// DeSerialize reads that same short to know how many records follow.
			RecordHelper.WriteShort(stream, (short) HeroNinjaPropertyList.Count);
			foreach (HeroNinjaProperty record in HeroNinjaPropertyList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			int size = RecordHelper.ReadShort(stream);
			HeroNinjaPropertyList = new List<HeroNinjaProperty>();
			for (int i = 0; i < size; i++)
			{
				HeroNinjaProperty record = new HeroNinjaProperty();
				record.DeSerialize(stream);
				HeroNinjaPropertyList.Add(record);
			}
		}
	}
}
