/*
 * Builds the teleport skill table and stores it in binary. FillDbData collects db_skill_teleport
 * rows in db_manager, and WriteProperties turns each one into a PriestSkillTeleportProperty. The
 * table is then searched by Level and round-tripped through a MemoryStream. Serialize and
 * DeSerialize share one layout: a short count, then each record in list order.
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
	public class PriestSkillTeleportPropertyData:DataBase
	{
		public db_skill_teleport_manager db_manager = new db_skill_teleport_manager();
		public List<PriestSkillTeleportProperty> PriestSkillTeleportPropertyList = new List<PriestSkillTeleportProperty>();
		public PriestSkillTeleportPropertyData()
		{
		}
		public PriestSkillTeleportPropertyData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// Each element is cast to db_skill_teleport by the foreach, so a row of another type
			// throws.
			foreach(AutoGenerate.DbClass.db_skill_teleport curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			PriestSkillTeleportPropertyList.Clear();
// The list order follows whatever order db_manager.GetDataList returns, and that order decides
// which duplicate Level lookups find first.
List<AutoGenerate.DbClass.db_skill_teleport> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_skill_teleport curDb in dbList)
{
				PriestSkillTeleportProperty curPriestSkillTeleportProperty = new PriestSkillTeleportProperty();
				curPriestSkillTeleportProperty.FillByDb(curDb);
				PriestSkillTeleportPropertyList.Add(curPriestSkillTeleportProperty);}
		}
		public PriestSkillTeleportProperty GetPropertyByKeyName(int key)
		{
			// With two entries at Level 1, key 1 returns the one earlier in the list.
			var property = PriestSkillTeleportPropertyList.Find(tmp=>tmp.Level == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream,(short)PriestSkillTeleportPropertyList.Count);
			foreach(PriestSkillTeleportProperty curData in PriestSkillTeleportPropertyList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			int count = RecordHelper.ReadShort(stream);
			// A new list replaces the old one rather than clearing it, so any reference to the
			// previous list keeps its old contents.
			PriestSkillTeleportPropertyList = new List<PriestSkillTeleportProperty>();
			for(int i=0;i<count;++i)
			{
				PriestSkillTeleportProperty curData = new PriestSkillTeleportProperty();
				curData.DeSerialize(stream);
				PriestSkillTeleportPropertyList.Add( curData );
			}
		}//DeSerialize
	}
}
