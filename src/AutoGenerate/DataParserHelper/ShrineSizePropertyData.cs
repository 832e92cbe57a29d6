/*
 * Manages the shrine size table. FillDbData places db_shrineSize rows in db_manager, and
 * WriteProperties converts each into a ShrineSizeProperty. Entries are found by Level. The list is
 * written as a short count and the records, and read back by creating and filling one object per
 * counted record.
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
	public class ShrineSizePropertyData:DataBase
	{
		public db_shrineSize_manager db_manager = new db_shrineSize_manager();
		public List<ShrineSizeProperty> ShrineSizePropertyList = new List<ShrineSizeProperty>();
		public ShrineSizePropertyData()
		{
		}
		public ShrineSizePropertyData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// The foreach casts to db_shrineSize, and a wrong row type throws there.
			foreach(AutoGenerate.DbClass.db_shrineSize curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// The list is emptied before refilling, so it mirrors db_manager's rows with no
			// leftovers.
			ShrineSizePropertyList.Clear();
List<AutoGenerate.DbClass.db_shrineSize> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_shrineSize curDb in dbList)
{
				ShrineSizeProperty curShrineSizeProperty = new ShrineSizeProperty();
				curShrineSizeProperty.FillByDb(curDb);
				ShrineSizePropertyList.Add(curShrineSizeProperty);}
		}
		public ShrineSizeProperty GetPropertyByKeyName(int key)
		{
			// Linear search: the first entry whose Level equals key, else the default value.
			var property = ShrineSizePropertyList.Find(tmp=>tmp.Level == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			// For an empty list, only the short 0 is written.
			RecordHelper.WriteShort(stream,(short)ShrineSizePropertyList.Count);
			foreach(ShrineSizeProperty curData in ShrineSizePropertyList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			int count = RecordHelper.ReadShort(stream);
			// A new list is assigned, so anything appended earlier is discarded.
			ShrineSizePropertyList = new List<ShrineSizeProperty>();
			for(int i=0;i<count;++i)
			{
				ShrineSizeProperty curData = new ShrineSizeProperty();
				curData.DeSerialize(stream);
				ShrineSizePropertyList.Add( curData );
			}
		}//DeSerialize
	}
}
