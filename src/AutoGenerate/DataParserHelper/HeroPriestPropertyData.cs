/*
 * Builds HeroPriestProperty records from db_hero_priest rows and moves them in and out of a
 * MemoryStream. FillDbData feeds db_manager and WriteProperties turns its rows into
 * HeroPriestPropertyList. GetPropertyByKeyName, Serialize and DeSerialize all work on that list.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class HeroPriestPropertyData : DataBase
	{
		public db_hero_priest_manager db_manager = new db_hero_priest_manager ();
		public List<HeroPriestProperty> HeroPriestPropertyList = new List<HeroPriestProperty>();
	
		public HeroPriestPropertyData ():base(){
		}
	
		public HeroPriestPropertyData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			// The loop casts every db_base to db_hero_priest, so a list that mixes row types stops
			// with InvalidCastException at the first wrong element.
			foreach (db_hero_priest db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			HeroPriestPropertyList.Clear ();
			List<db_hero_priest> dbList = db_manager.GetDataList ();
			foreach (db_hero_priest db in dbList) {
				HeroPriestProperty p = new HeroPriestProperty();
				p.FillByDb(db);
				HeroPriestPropertyList.Add (p);
			}
		}
	
		public HeroPriestProperty GetPropertyByKeyName(int key)
		{
			// An empty list or an unknown level makes Find return the type's default value, so
			// callers must check the result.
			HeroPriestProperty p = HeroPriestPropertyList.Find(tmp=>tmp.Level == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream, (short) HeroPriestPropertyList.Count);
			foreach (HeroPriestProperty record in HeroPriestPropertyList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			int size = RecordHelper.ReadShort(stream);
			// A new list replaces the old one, so any earlier records are dropped.
			HeroPriestPropertyList = new List<HeroPriestProperty>();
			for (int i = 0; i < size; i++)
			{
				HeroPriestProperty record = new HeroPriestProperty();
				record.DeSerialize(stream);
				HeroPriestPropertyList.Add(record);
			}
		}
	}
}
