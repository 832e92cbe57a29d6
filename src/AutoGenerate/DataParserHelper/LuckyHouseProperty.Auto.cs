/*
 * Holds the lucky house table as a list of LuckyHouseProperty built from db_lucky_house rows, and
 * writes or reads that list as binary. The expected order is FillDbData to load rows into
 * db_manager, then WriteProperties to rebuild the list. DeSerialize instead fills the list
 * straight from a stream without touching db_manager.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class LuckyHousePropertyData : DataBase
    {
        public db_lucky_house_manager db_manager = new db_lucky_house_manager();
        public List<LuckyHouseProperty> LuckyHousePropertyList = new List<LuckyHouseProperty>();

        public LuckyHousePropertyData()
        { }

        public LuckyHousePropertyData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_lucky_house i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            // Clearing first means repeated calls rebuild the list rather than appending a second
            // copy of every row.
            LuckyHousePropertyList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                LuckyHouseProperty property = new LuckyHouseProperty();
                property.FillByDb(i);
                LuckyHousePropertyList.Add(property);
            }
        }
        
        public LuckyHouseProperty GetPropertyByKeyName(int key)
        {
            // Matches on Level, not on an ID. It returns the first entry with that level, or the
            // default value when none has it.
            LuckyHouseProperty result = LuckyHousePropertyList.Find((tmp) => { return tmp.Level == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)LuckyHousePropertyList.Count);
            foreach (var i in LuckyHousePropertyList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            var size  = RecordHelper.ReadShort(stream);
            // A new list replaces the old one, so any outside reference to the previous list keeps
            // the old entries.
            LuckyHousePropertyList = new List<LuckyHouseProperty>();
            for(int index = 0; index < size; index ++)
            {
                LuckyHouseProperty a = new LuckyHouseProperty();
                a.DeSerialize(stream);
                LuckyHousePropertyList.Add(a);
            }
        }
    }
}
