/*
 * Turns db_iap_config rows into IAPConfig records, streams them as a short count followed by the
 * records, and finds a record by its string type_id. Rows go through FillDbData into db_manager,
 * and WriteProperties rebuilds IAPConfigList from them.
 */
using AutoGenerate.DbClass;
using AutoGenerate.Data;
using System.Collections.Generic;
using System.IO;


namespace AutoGenerate.DataParserHelper
{
	[System.Serializable]
	public class IAPConfigData : DataBase
	{
		public db_iap_config_manager db_manager = new db_iap_config_manager ();
		public List<IAPConfig> IAPConfigList = new List<IAPConfig>();
	
		public IAPConfigData ():base(){
		}
	
		public IAPConfigData(DataManager manager):base(manager){
		}
		
		public override void FillDbData (List<db_base> dbs)
		{
			foreach (db_iap_config db in dbs) {
				db_manager.AddDbData (db);
			}
		}
		
		public override void WriteProperties ()
		{
			// Clearing before the rebuild keeps repeat calls from doubling the list.
			IAPConfigList.Clear ();
			List<db_iap_config> dbList = db_manager.GetDataList ();
			foreach (db_iap_config db in dbList) {
				IAPConfig p = new IAPConfig();
				p.FillByDb(db);
				IAPConfigList.Add (p);
			}
		}
		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream, (short) IAPConfigList.Count);
			foreach (IAPConfig record in IAPConfigList)
			{
				record.Serialize(stream);
			}
		}
	
		public override void DeSerialize (MemoryStream stream)
		{
			int size = RecordHelper.ReadShort(stream);
			// Stream data replaces the list wholesale and is not written back into db_manager.
			IAPConfigList = new List<IAPConfig>();
			for (int i = 0; i < size; i++)
			{
				IAPConfig record = new IAPConfig();
				record.DeSerialize(stream);
				IAPConfigList.Add(record);
			}
		}
		public IAPConfig GetPropertyByKeyName(string key)
		{
			// type_id is compared with == against the string key. For strings this is an exact,
			// case-sensitive match, and the first match in list order wins.
			IAPConfig p = IAPConfigList.Find(tmp=>tmp.type_id == key);
			
			return p;
		}
	}
}
