/*
 * Handles the research-center size table. Raw db_research_centerSize rows are added to db_manager
 * by FillDbData, and WriteProperties converts each into a ResearchCenterSizeProperty held in
 * ResearchCenterSizePropertyList. The list is searched by Level and stored in a MemoryStream. Each
 * record's own Serialize and DeSerialize write and read its fields between the short count and the
 * next record.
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
	public class ResearchCenterSizePropertyData:DataBase
	{
		public db_research_centerSize_manager db_manager = new db_research_centerSize_manager();
		public List<ResearchCenterSizeProperty> ResearchCenterSizePropertyList = new List<ResearchCenterSizeProperty>();
		public ResearchCenterSizePropertyData()
		{
		}
		public ResearchCenterSizePropertyData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// Rows of any type other than db_research_centerSize make this cast throw.
			foreach(AutoGenerate.DbClass.db_research_centerSize curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// Without this clear, a second call would append a second copy of every row.
			ResearchCenterSizePropertyList.Clear();
List<AutoGenerate.DbClass.db_research_centerSize> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_research_centerSize curDb in dbList)
{
				ResearchCenterSizeProperty curResearchCenterSizeProperty = new ResearchCenterSizeProperty();
				curResearchCenterSizeProperty.FillByDb(curDb);
				ResearchCenterSizePropertyList.Add(curResearchCenterSizeProperty);}
		}
		public ResearchCenterSizeProperty GetPropertyByKeyName(int key)
		{
			// Gives the first entry whose Level equals key; a missing level yields the default
			// value.
			var property = ResearchCenterSizePropertyList.Find(tmp=>tmp.Level == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			// For three entries the stream receives the short 3, then three records written in
			// list order.
			RecordHelper.WriteShort(stream,(short)ResearchCenterSizePropertyList.Count);
			foreach(ResearchCenterSizeProperty curData in ResearchCenterSizePropertyList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			// The count is read back as a short, so this must mirror Serialize exactly, or later
			// fields are read from the wrong offsets.
			int count = RecordHelper.ReadShort(stream);
			ResearchCenterSizePropertyList = new List<ResearchCenterSizeProperty>();
			for(int i=0;i<count;++i)
			{
				ResearchCenterSizeProperty curData = new ResearchCenterSizeProperty();
				curData.DeSerialize(stream);
				ResearchCenterSizePropertyList.Add( curData );
			}
		}//DeSerialize
	}
}
