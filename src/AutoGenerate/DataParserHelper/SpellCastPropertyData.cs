/*
 * Converts spell-cast rows into SpellCastProperty objects indexed by Level. db_spell_cast rows
 * enter db_manager through FillDbData, WriteProperties builds the list, and the list moves through
 * a MemoryStream. The stored form is a short count followed by the records in list order, and
 * DeSerialize reads them back in that order.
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
	public class SpellCastPropertyData:DataBase
	{
		public db_spell_cast_manager db_manager = new db_spell_cast_manager();
		public List<SpellCastProperty> SpellCastPropertyList = new List<SpellCastProperty>();
		public SpellCastPropertyData()
		{
		}
		public SpellCastPropertyData(DataManager manager) : 
				base(manager)
		{
		}
		public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
		{
			// Each row is cast to db_spell_cast by the foreach, so other types throw.
			foreach(AutoGenerate.DbClass.db_spell_cast curdb in dbs)
				db_manager.AddDbData(curdb);
		}//FillDbData 
		public override void WriteProperties()
		{
			// Without this clear, calling WriteProperties twice would store every row twice.
			SpellCastPropertyList.Clear();
List<AutoGenerate.DbClass.db_spell_cast> dbList = db_manager.GetDataList();
foreach(AutoGenerate.DbClass.db_spell_cast curDb in dbList)
{
				SpellCastProperty curSpellCastProperty = new SpellCastProperty();
				curSpellCastProperty.FillByDb(curDb);
				SpellCastPropertyList.Add(curSpellCastProperty);}
		}
		public SpellCastProperty GetPropertyByKeyName(int key)
		{
			// Returns the earliest entry with a matching Level, or the default value when no entry
			// has that level.
			var property = SpellCastPropertyList.Find(tmp=>tmp.Level == key);
			return property;
		}//GetPropertyByKeyName 

		public override void Serialize (MemoryStream stream)
		{
			RecordHelper.WriteShort(stream,(short)SpellCastPropertyList.Count);
			foreach(SpellCastProperty curData in SpellCastPropertyList)
				curData.Serialize(stream);
		}//Serialize

		public override void DeSerialize(MemoryStream stream)
		{
			// Zero or a negative count produces an empty list.
			int count = RecordHelper.ReadShort(stream);
			SpellCastPropertyList = new List<SpellCastProperty>();
			for(int i=0;i<count;++i)
			{
				SpellCastProperty curData = new SpellCastProperty();
				curData.DeSerialize(stream);
				SpellCastPropertyList.Add( curData );
			}
		}//DeSerialize
	}
}
