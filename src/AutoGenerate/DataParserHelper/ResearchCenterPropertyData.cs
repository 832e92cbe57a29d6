/*
 * Holds research-center rows and their converted ResearchCenterProperty objects. FillDbData adds
 * db_research_center rows to db_manager, and WriteProperties turns them into
 * ResearchCenterPropertyList. Lookups match on Level. Serialize and DeSerialize write and read the
 * list as a short count followed by the records, so the two must stay in step.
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
	public class ResearchCenterPropertyData:DataBase
	{
		public db_research_center_manager db_manager = new db_research_center_manager();
		public List<ResearchCenterProperty> ResearchCenterPropertyList = new List<ResearchCenterProperty>();
		public ResearchCenterPropertyData()
		{
		}
		public ResearchCenterPropertyData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// The foreach performs a cast, so every element of dbs must really be a
			// db_research_center.
			foreach(AutoGenerate.DbClass.db_research_center curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// Emptying the list before refilling keeps it an exact image of db_manager's current
			// rows.
			ResearchCenterPropertyList.Clear();
List<AutoGenerate.DbClass.db_research_center> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_research_center curDb in dbList)
{
				ResearchCenterProperty curResearchCenterProperty = new ResearchCenterProperty();
				curResearchCenterProperty.FillByDb(curDb);
				ResearchCenterPropertyList.Add(curResearchCenterProperty);}
		}
		public ResearchCenterProperty GetPropertyByKeyName(int key)
		{
			// Returns the first match on Level, or the default value when no entry has that level.
			var property = ResearchCenterPropertyList.Find(tmp=>tmp.Level == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream,(short)ResearchCenterPropertyList.Count);
			foreach(ResearchCenterProperty curData in ResearchCenterPropertyList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			// A count of zero or below runs the loop no times and leaves an empty list.
			int count = RecordHelper.ReadShort(stream);
			ResearchCenterPropertyList = new List<ResearchCenterProperty>();
			for(int i=0;i<count;++i)
			{
				ResearchCenterProperty curData = new ResearchCenterProperty();
				curData.DeSerialize(stream);
				ResearchCenterPropertyList.Add( curData );
			}
		}//DeSerialize
	}
}
