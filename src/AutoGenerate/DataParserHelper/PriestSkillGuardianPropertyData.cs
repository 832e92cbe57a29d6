/*
 * Converts skill-guardian database rows into PriestSkillGuardianProperty objects, finds them by
 * Level, and moves them to and from a MemoryStream. FillDbData collects rows in db_manager,
 * WriteProperties builds PriestSkillGuardianPropertyList from them, and Serialize writes that
 * list. WriteProperties must run before Serialize, or the stream gets whatever the list held
 * before.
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
	public class PriestSkillGuardianPropertyData:DataBase
	{
		public db_skill_guardian_manager db_manager = new db_skill_guardian_manager();
		public List<PriestSkillGuardianProperty> PriestSkillGuardianPropertyList = new List<PriestSkillGuardianProperty>();
		public PriestSkillGuardianPropertyData()
		{
		}
		public PriestSkillGuardianPropertyData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// The foreach casts every db_base to db_skill_guardian. A row of any other type throws
			// InvalidCastException partway through, after the earlier rows were already added.
			foreach(AutoGenerate.DbClass.db_skill_guardian curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// Clearing first means repeated calls rebuild the list from db_manager instead of
			// stacking duplicates.
			PriestSkillGuardianPropertyList.Clear();
List<AutoGenerate.DbClass.db_skill_guardian> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_skill_guardian curDb in dbList)
{
				PriestSkillGuardianProperty curPriestSkillGuardianProperty = new PriestSkillGuardianProperty();
				curPriestSkillGuardianProperty.FillByDb(curDb);
				PriestSkillGuardianPropertyList.Add(curPriestSkillGuardianProperty);}
		}
		public PriestSkillGuardianProperty GetPropertyByKeyName(int key)
		{
			// Find returns the first entry whose Level equals key, or the default value when none
			// matches.
			var property = PriestSkillGuardianPropertyList.Find(tmp=>tmp.Level == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			// The count goes out as a 16-bit short ahead of the records, so the layout carries at
			// most 32767 entries.
			RecordHelper.WriteShort(stream,(short)PriestSkillGuardianPropertyList.Count);
			foreach(PriestSkillGuardianProperty curData in PriestSkillGuardianPropertyList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			int count = RecordHelper.ReadShort(stream);
			PriestSkillGuardianPropertyList = new List<PriestSkillGuardianProperty>();
			for(int i=0;i<count;++i)
			{
				PriestSkillGuardianProperty curData = new PriestSkillGuardianProperty();
				curData.DeSerialize(stream);
				PriestSkillGuardianPropertyList.Add( curData );
			}
		}//DeSerialize
	}
}
