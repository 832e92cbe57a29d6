/*
 * Maps shield shop rows to ShieldShopConfig objects looked up by ID. FillDbData gathers
 * db_shop_shield rows into db_manager, and WriteProperties converts every one of them. Serialize
 * and DeSerialize store the list as a short count followed by each record, and each must mirror
 * the other.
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
	public class ShieldShopConfigData:DataBase
	{
		public db_shop_shield_manager db_manager = new db_shop_shield_manager();
		public List<ShieldShopConfig> ShieldShopConfigList = new List<ShieldShopConfig>();
		public ShieldShopConfigData()
		{
		}
		public ShieldShopConfigData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// A row that is not a db_shop_shield makes the foreach cast throw.
			foreach(AutoGenerate.DbClass.db_shop_shield curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// The list is cleared before rebuilding so that it matches db_manager one for one.
			ShieldShopConfigList.Clear();
List<AutoGenerate.DbClass.db_shop_shield> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_shop_shield curDb in dbList)
{
				ShieldShopConfig curShieldShopConfig = new ShieldShopConfig();
				curShieldShopConfig.FillByDb(curDb);
				ShieldShopConfigList.Add(curShieldShopConfig);}
		}
		public ShieldShopConfig GetPropertyByKeyName(int key)
		{
			// Matches on ID, not Level, and returns the first hit, or the default value when there
			// is none.
			var property = ShieldShopConfigList.Find(tmp=>tmp.ID == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			// A 16-bit count caps the stored table at 32767 entries.
			RecordHelper.WriteShort(stream,(short)ShieldShopConfigList.Count);
			foreach(ShieldShopConfig curData in ShieldShopConfigList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			int count = RecordHelper.ReadShort(stream);
			ShieldShopConfigList = new List<ShieldShopConfig>();
			for(int i=0;i<count;++i)
			{
				ShieldShopConfig curData = new ShieldShopConfig();
				curData.DeSerialize(stream);
				ShieldShopConfigList.Add( curData );
			}
		}//DeSerialize
	}
}
