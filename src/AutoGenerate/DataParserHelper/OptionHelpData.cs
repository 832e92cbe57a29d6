/*
 * Turns help entries from db_manager into OptionHelp objects and writes or reads that list as a
 * binary block led by a short count. FillDbData stages the entries, and WriteProperties, called
 * afterwards, fills OptionHelpList from them. Lookups match on the lower-case id field.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class OptionHelpData : DataBase
    {
        public DbClass.help_manager db_manager = new AutoGenerate.DbClass.help_manager();
        public List<AutoGenerate.Data.OptionHelp> OptionHelpList = new List<AutoGenerate.Data.OptionHelp>();

        public OptionHelpData() { }
        public OptionHelpData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // Every element is cast to help by the foreach, so any other db_base type throws
            // InvalidCastException. Earlier entries stay in db_manager.
            foreach (DbClass.help dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // Emptied before refilling so that repeat calls do not duplicate entries.
            OptionHelpList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.OptionHelp property = new AutoGenerate.Data.OptionHelp();
			    property.FillByDb(info);
			    OptionHelpList.Add(property);
	        }
        }

        public AutoGenerate.Data.OptionHelp GetPropertyByKeyName(int key)
        {
            // Returns the first OptionHelp whose id equals key, or the type's default value when
            // there is none.
            AutoGenerate.Data.OptionHelp item = OptionHelpList.Find(tmp=>tmp.id == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // For 3 entries this writes 3 as a short and then three records. Past 32767 entries
            // the count no longer round-trips.
            RecordHelper.WriteShort(stream, (short)OptionHelpList.Count);
            foreach (var item in OptionHelpList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            int count = RecordHelper.ReadShort(stream);
            // A new list is assigned, and a count at or below zero leaves it empty.
            OptionHelpList = new List<AutoGenerate.Data.OptionHelp>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.OptionHelp item = new AutoGenerate.Data.OptionHelp();
                item.DeSerialize(stream);
                OptionHelpList.Add(item);
            }
        }
    }
}
