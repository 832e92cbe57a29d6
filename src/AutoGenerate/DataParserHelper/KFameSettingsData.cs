/*
 * Builds KFameSettings records from db_KFame rows, looks them up by ID and carries them through a
 * MemoryStream. db_manager collects rows from FillDbData, and WriteProperties turns them into
 * KFameSettingsList. Serialize and DeSerialize write and read that list as a short count plus
 * records.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class KFameSettingsData : DataBase
	{
		public db_KFame_manager db_manager = new db_KFame_manager ();
		public List<KFameSettings> KFameSettingsList = new List<KFameSettings>();
	
		public KFameSettingsData ():base(){
		}
	
		public KFameSettingsData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			foreach (db_KFame db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			KFameSettingsList.Clear ();
			List<db_KFame> dbList = db_manager.GetDataList ();
			foreach (db_KFame db in dbList) {
				KFameSettings p = new KFameSettings();
				p.FillByDb(db);
				KFameSettingsList.Add (p);
			}
		}
	
		public KFameSettings GetPropertyByKeyName(int key)
		{
			// Finds the first record whose ID equals key, or returns the type's default when none
			// does.
			KFameSettings p = KFameSettingsList.Find(tmp=>tmp.ID == key);
			
			return p;
		}
		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream, (short) KFameSettingsList.Count);
			foreach (KFameSettings record in KFameSettingsList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			// The count read here sets how many records are pulled, so it must come from a stream
			// written by Serialize.
			int size = RecordHelper.ReadShort(stream);
			KFameSettingsList = new List<KFameSettings>();
			for (int i = 0; i < size; i++)
			{
				KFameSettings record = new KFameSettings();
				record.DeSerialize(stream);
				KFameSettingsList.Add(record);
			}
		}
	}
}
