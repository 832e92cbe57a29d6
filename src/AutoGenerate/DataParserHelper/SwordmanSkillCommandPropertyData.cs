/*
 * Turns skill-command rows into SwordmanSkillCommandProperty objects found by Level. FillDbData
 * collects db_skill_command rows in db_manager, and WriteProperties converts them into the list.
 * Serialize writes a short count and then each record, and DeSerialize reads the count and
 * rebuilds that many records, so the two must change together.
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
	public class SwordmanSkillCommandPropertyData:DataBase
	{
		public db_skill_command_manager db_manager = new db_skill_command_manager();
		public List<SwordmanSkillCommandProperty> SwordmanSkillCommandPropertyList = new List<SwordmanSkillCommandProperty>();
		public SwordmanSkillCommandPropertyData()
		{
		}
		public SwordmanSkillCommandPropertyData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// The foreach casts every element to db_skill_command, so other row types throw.
			foreach(AutoGenerate.DbClass.db_skill_command curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// Clearing first makes the list a fresh copy of the rows db_manager currently returns.
			SwordmanSkillCommandPropertyList.Clear();
List<AutoGenerate.DbClass.db_skill_command> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_skill_command curDb in dbList)
{
				SwordmanSkillCommandProperty curSwordmanSkillCommandProperty = new SwordmanSkillCommandProperty();
				curSwordmanSkillCommandProperty.FillByDb(curDb);
				SwordmanSkillCommandPropertyList.Add(curSwordmanSkillCommandProperty);}
		}
		public SwordmanSkillCommandProperty GetPropertyByKeyName(int key)
		{
			// Returns the first entry whose Level equals key, or the default value.
			var property = SwordmanSkillCommandPropertyList.Find(tmp=>tmp.Level == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream,(short)SwordmanSkillCommandPropertyList.Count);
			foreach(SwordmanSkillCommandProperty curData in SwordmanSkillCommandPropertyList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			// Every record that follows must be consumed by its own DeSerialize, or the remaining
			// stream data is read from the wrong offsets.
			int count = RecordHelper.ReadShort(stream);
			SwordmanSkillCommandPropertyList = new List<SwordmanSkillCommandProperty>();
			for(int i=0;i<count;++i)
			{
				SwordmanSkillCommandProperty curData = new SwordmanSkillCommandProperty();
				curData.DeSerialize(stream);
				SwordmanSkillCommandPropertyList.Add( curData );
			}
		}//DeSerialize
	}
}
