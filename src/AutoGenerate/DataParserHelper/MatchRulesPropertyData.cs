/*
 * Builds MatchRulesProperty objects from db_MatchRules entries held in db_manager, and saves or
 * loads the list with a 16-bit count prefix. FillDbData must come before WriteProperties for the
 * list to reflect the staged entries. Serialize, DeSerialize and the ID lookup touch only
 * MatchRulesPropertyList.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class MatchRulesPropertyData : DataBase
    {
        public DbClass.db_MatchRules_manager db_manager = new AutoGenerate.DbClass.db_MatchRules_manager();
        public List<AutoGenerate.Data.MatchRulesProperty> MatchRulesPropertyList = new List<AutoGenerate.Data.MatchRulesProperty>();

        public MatchRulesPropertyData() { }
        public MatchRulesPropertyData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // Each element is cast to db_MatchRules during iteration, and a wrong type throws
            // InvalidCastException. db_manager is not reset here, so batches add up.
            foreach (DbClass.db_MatchRules dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // Starting from an empty list prevents duplicates when this runs more than once.
            MatchRulesPropertyList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.MatchRulesProperty property = new AutoGenerate.Data.MatchRulesProperty();
			    property.FillByDb(info);
			    MatchRulesPropertyList.Add(property);
	        }
        }

        public AutoGenerate.Data.MatchRulesProperty GetPropertyByKeyName(int key)
        {
            // Returns the earliest property whose ID equals key. If none matches, Find gives the
            // type's default value.
            AutoGenerate.Data.MatchRulesProperty item = MatchRulesPropertyList.Find(tmp=>tmp.ID == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // With, say, 4 rules, this writes the short 4 and then four records. Counts above
            // 32767 do not survive the short cast.
            RecordHelper.WriteShort(stream, (short)MatchRulesPropertyList.Count);
            foreach (var item in MatchRulesPropertyList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            int count = RecordHelper.ReadShort(stream);
            // The list is replaced, not cleared, so outside references to the old list still see
            // the old items. A non-positive count means no records are read.
            MatchRulesPropertyList = new List<AutoGenerate.Data.MatchRulesProperty>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.MatchRulesProperty item = new AutoGenerate.Data.MatchRulesProperty();
                item.DeSerialize(stream);
                MatchRulesPropertyList.Add(item);
            }
        }
    }
}
