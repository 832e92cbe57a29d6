/*
 * Stores role rows as RoleProperty objects. FillDbData puts db_RoleProperty rows into db_manager,
 * WriteProperties converts them into RolePropertyList, and the lookup matches on Id, not Level.
 * The list is written and read as a short count followed by each record, with DeSerialize
 * mirroring Serialize.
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
	public class RolePropertyData:DataBase
	{
		public db_RoleProperty_manager db_manager = new db_RoleProperty_manager();
		public List<RoleProperty> RolePropertyList = new List<RoleProperty>();
		public RolePropertyData()
		{
		}
		public RolePropertyData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// The foreach casts to db_RoleProperty, so mixed row types throw.
			foreach(AutoGenerate.DbClass.db_RoleProperty curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// The list is emptied first so that it always reflects exactly the rows in db_manager.
			RolePropertyList.Clear();
List<AutoGenerate.DbClass.db_RoleProperty> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_RoleProperty curDb in dbList)
{
				RoleProperty curRoleProperty = new RoleProperty();
				curRoleProperty.FillByDb(curDb);
				RolePropertyList.Add(curRoleProperty);}
		}
		public RoleProperty GetPropertyByKeyName(int key)
		{
			// Matches on Id. When Ids repeat, the earliest one wins, and when none matches the
			// result is the default value.
			var property = RolePropertyList.Find(tmp=>tmp.Id == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream,(short)RolePropertyList.Count);
			foreach(RoleProperty curData in RolePropertyList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			// A stored count of 0 yields an empty list without reading any record bytes.
			int count = RecordHelper.ReadShort(stream);
			RolePropertyList = new List<RoleProperty>();
			for(int i=0;i<count;++i)
			{
				RoleProperty curData = new RoleProperty();
				curData.DeSerialize(stream);
				RolePropertyList.Add( curData );
			}
		}//DeSerialize
	}
}
