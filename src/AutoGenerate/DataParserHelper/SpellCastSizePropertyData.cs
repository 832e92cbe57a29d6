/*
 * Handles the spell-cast size table. FillDbData stores db_spell_castSize rows in db_manager, and
 * WriteProperties makes one SpellCastSizeProperty per row in SpellCastSizePropertyList. Lookups go
 * by Level. Serialize emits a short count followed by each record, and DeSerialize must read that
 * same sequence to stay aligned.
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
	public class SpellCastSizePropertyData:DataBase
	{
		public db_spell_castSize_manager db_manager = new db_spell_castSize_manager();
		public List<SpellCastSizeProperty> SpellCastSizePropertyList = new List<SpellCastSizeProperty>();
		public SpellCastSizePropertyData()
		{
		}
		public SpellCastSizePropertyData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// A row that is not a db_spell_castSize makes the foreach cast throw.
			foreach(AutoGenerate.DbClass.db_spell_castSize curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// Clearing ensures the list matches db_manager exactly after each call.
			SpellCastSizePropertyList.Clear();
List<AutoGenerate.DbClass.db_spell_castSize> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_spell_castSize curDb in dbList)
{
				SpellCastSizeProperty curSpellCastSizeProperty = new SpellCastSizeProperty();
				curSpellCastSizeProperty.FillByDb(curDb);
				SpellCastSizePropertyList.Add(curSpellCastSizeProperty);}
		}
		public SpellCastSizeProperty GetPropertyByKeyName(int key)
		{
			// With levels 1, 2 and 3 present, key 2 returns the second entry, and key 4 returns
			// the default value.
			var property = SpellCastSizePropertyList.Find(tmp=>tmp.Level == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			// The count is stored in 16 bits, so at most 32767 records fit.
			RecordHelper.WriteShort(stream,(short)SpellCastSizePropertyList.Count);
			foreach(SpellCastSizeProperty curData in SpellCastSizePropertyList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			int count = RecordHelper.ReadShort(stream);
			SpellCastSizePropertyList = new List<SpellCastSizeProperty>();
			for(int i=0;i<count;++i)
			{
				SpellCastSizeProperty curData = new SpellCastSizeProperty();
				curData.DeSerialize(stream);
				SpellCastSizePropertyList.Add( curData );
			}
		}//DeSerialize
	}
}
