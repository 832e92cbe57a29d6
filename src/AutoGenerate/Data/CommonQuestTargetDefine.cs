/*
 * Holds one quest target: an id, a trigger type, a target string and a count. FillByDb copies them
 * from a db_commonQuestTarget_define record, and Serialize and DeSerialize move them through a
 * MemoryStream in one shared order.
 */
using System;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.DataParserHelper;
using ICSharpCode.SharpZipLib.Zip.Compression;
using UnityEngine;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class CommonQuestTargetDefine : PropertyBase
	{  
		public int Id;
		public QuestTriggerType QuestTriggerType;
		public string Target;
		public int TargetNum;
    	
    	public CommonQuestTargetDefine()
    	{
    	}
    	
    	public void FillByDb(db_base data)
    	{
    		var rec = data as db_commonQuestTarget_define;
			Id = rec.Id;
			QuestTriggerType = rec.QuestTriggerType;
			Target = rec.Target;
			TargetNum = rec.TargetNum;

    	}
    	
    	public override void Serialize(MemoryStream stream)
    	{
			RecordHelper.WriteInt(stream, Id);
			// The trigger type is stored as its int value and cast back unchecked on read, so the
			// enum's numbering is part of the stored layout.
			RecordHelper.WriteInt(stream, (int)QuestTriggerType);
			RecordHelper.WriteString(stream, Target);
			RecordHelper.WriteInt(stream, TargetNum);
    	}
    	
    	public override void DeSerialize(MemoryStream stream)
    	{
			Id = RecordHelper.ReadInt(stream);
			QuestTriggerType = (QuestTriggerType)RecordHelper.ReadInt(stream);
			Target = RecordHelper.ReadString(stream);
			TargetNum = RecordHelper.ReadInt(stream);
    	}
   }
}
