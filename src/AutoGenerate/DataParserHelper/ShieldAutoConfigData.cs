/*
 * Turns auto-shield rows into ShieldAutoConfig objects keyed by DamagePercent. FillDbData collects
 * db_auto_shield rows in db_manager, and WriteProperties converts them. The list is serialized as
 * a short count and the records in order, and DeSerialize rebuilds it in that same order.
 */
using System;
using System.Collections.Generic;
using AutoGenerate.Data;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
	[Serializable]
	public class ShieldAutoConfigData:DataBase
	{
		public db_auto_shield_manager db_manager = new db_auto_shield_manager();
		public List<ShieldAutoConfig> ShieldAutoConfigList = new List<ShieldAutoConfig>();
		public ShieldAutoConfigData()
		{
		}
		public ShieldAutoConfigData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// Every element must be a db_auto_shield, or the cast in the foreach throws.
			foreach(AutoGenerate.DbClass.db_auto_shield curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// The clear prevents duplicates when WriteProperties is called more than once.
			ShieldAutoConfigList.Clear();
List<AutoGenerate.DbClass.db_auto_shield> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_auto_shield curDb in dbList)
{
				ShieldAutoConfig curShieldAutoConfig = new ShieldAutoConfig();
				curShieldAutoConfig.FillByDb(curDb);
				ShieldAutoConfigList.Add(curShieldAutoConfig);}
		}
		public ShieldAutoConfig GetPropertyByKeyName(float key)
		{
			// The key is a float compared with == and no tolerance. A value such as 0.5 matches
			// only an entry that holds exactly 0.5; a value that is merely close finds nothing and
			// returns the default value.
			var property = ShieldAutoConfigList.Find(tmp=>tmp.DamagePercent == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream,(short)ShieldAutoConfigList.Count);
			foreach(ShieldAutoConfig curData in ShieldAutoConfigList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			int count = RecordHelper.ReadShort(stream);
			// Assigns a fresh list, so earlier contents are dropped rather than merged.
			ShieldAutoConfigList = new List<ShieldAutoConfig>();
			for(int i=0;i<count;++i)
			{
				ShieldAutoConfig curData = new ShieldAutoConfig();
				curData.DeSerialize(stream);
				ShieldAutoConfigList.Add( curData );
			}
		}//DeSerialize
	}
}
