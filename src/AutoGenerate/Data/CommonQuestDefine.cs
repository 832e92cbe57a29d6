/*
 * Holds one quest definition: an id, an activation flag, a sort type, the Targets and NextQuests
 * lists, gold, energy and crystal bonuses, two soldier bonus lists and two text ids. FillByDb
 * copies these from a db_commonQuest_define record. Serialize writes scalars in field order and
 * each int array as a short count followed by its items. DeSerialize reads that same layout back
 * and rebuilds each array at the stored size.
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
	public class CommonQuestDefine : PropertyBase
	{  
		public int Id;
		public bool Activation;
		public QuestSortType QuestSortType;
		public int[] Targets;
		public int[] NextQuests;
		public int BonusGold;
		public int BonusEnergy;
		public int BonusCrystal;
		public int[] BonusSoldierTypes;
		public int[] BonusSoldierNums;
		public string TitleId;
		public string DescriptionId;
    	
    	public CommonQuestDefine()
    	{
    	}
    	
    	public void FillByDb(db_base data)
    	{
    		// A record of another type gives null here, and the next line throws a
    		// NullReferenceException.
    		var rec = data as db_commonQuest_define;
			Id = rec.Id;
			Activation = rec.Activation;
			QuestSortType = rec.QuestSortType;
			Targets = rec.Targets;
			NextQuests = rec.NextQuests;
			BonusGold = rec.BonusGold;
			BonusEnergy = rec.BonusEnergy;
			BonusCrystal = rec.BonusCrystal;
			BonusSoldierTypes = rec.BonusSoldierTypes;
			BonusSoldierNums = rec.BonusSoldierNums;
			TitleId = rec.TitleId;
			DescriptionId = rec.DescriptionId;

    	}
    	
    	public override void Serialize(MemoryStream stream)
    	{
			RecordHelper.WriteInt(stream, Id);
			RecordHelper.WriteBool(stream, Activation);
			// The enum goes out as its int value, so renumbering QuestSortType members changes
			// what stored data reads back as.
			RecordHelper.WriteInt(stream, (int)QuestSortType);
			// Each array must be non-null because its Length is read, and it must hold at most
			// 32767 items so the short count matches. For example, a 3-item Targets writes 3 and
			// then three ints.
			RecordHelper.WriteShort(stream, (short)Targets.Length);
			foreach(var item in Targets)
			{
				RecordHelper.WriteInt(stream, item);
			}

			RecordHelper.WriteShort(stream, (short)NextQuests.Length);
			foreach(var item in NextQuests)
			{
				RecordHelper.WriteInt(stream, item);
			}

			RecordHelper.WriteInt(stream, BonusGold);
			RecordHelper.WriteInt(stream, BonusEnergy);
			RecordHelper.WriteInt(stream, BonusCrystal);
			RecordHelper.WriteShort(stream, (short)BonusSoldierTypes.Length);
			foreach(var item in BonusSoldierTypes)
			{
				RecordHelper.WriteInt(stream, item);
			}

			RecordHelper.WriteShort(stream, (short)BonusSoldierNums.Length);
			foreach(var item in BonusSoldierNums)
			{
				RecordHelper.WriteInt(stream, item);
			}

			RecordHelper.WriteString(stream, TitleId);
			RecordHelper.WriteString(stream, DescriptionId);
    	}
    	
    	public override void DeSerialize(MemoryStream stream)
    	{
			Id = RecordHelper.ReadInt(stream);
			Activation = RecordHelper.ReadBool(stream);
			// The int is cast back to the enum without a range check, so an unknown value is kept
			// as it is.
			QuestSortType = (QuestSortType)RecordHelper.ReadInt(stream);
			// len1 is reused for all four arrays. A zero count gives an empty array and reads no
			// items.
			int len1 = RecordHelper.ReadShort(stream);
			Targets = new int[len1];
			for (int i = 0; i < len1; i++)
			{
				Targets[i] = RecordHelper.ReadInt(stream);
			}

			len1 = RecordHelper.ReadShort(stream);
			NextQuests = new int[len1];
			for (int i = 0; i < len1; i++)
			{
				NextQuests[i] = RecordHelper.ReadInt(stream);
			}

			BonusGold = RecordHelper.ReadInt(stream);
			BonusEnergy = RecordHelper.ReadInt(stream);
			BonusCrystal = RecordHelper.ReadInt(stream);
			len1 = RecordHelper.ReadShort(stream);
			BonusSoldierTypes = new int[len1];
			for (int i = 0; i < len1; i++)
			{
				BonusSoldierTypes[i] = RecordHelper.ReadInt(stream);
			}

			len1 = RecordHelper.ReadShort(stream);
			BonusSoldierNums = new int[len1];
			for (int i = 0; i < len1; i++)
			{
				BonusSoldierNums[i] = RecordHelper.ReadInt(stream);
			}

			TitleId = RecordHelper.ReadString(stream);
			DescriptionId = RecordHelper.ReadString(stream);
    	}
   }
}
