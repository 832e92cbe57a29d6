/*
 * Converts db_lucky_houseSize rows into LuckyHouseSizeProperty entries and saves or restores them
 * through a MemoryStream. Data flows from FillDbData into db_manager, from db_manager into
 * LuckyHouseSizePropertyList in WriteProperties, and from that list into the stream. Lookups key
 * on Level. The stream layout is a short count followed by each entry's own serialized form.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class LuckyHouseSizePropertyData : DataBase
    {
        public db_lucky_houseSize_manager db_manager = new db_lucky_houseSize_manager();
        public List<LuckyHouseSizeProperty> LuckyHouseSizePropertyList = new List<LuckyHouseSizeProperty>();

        public LuckyHouseSizePropertyData()
        { }

        public LuckyHouseSizePropertyData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_lucky_houseSize i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            LuckyHouseSizePropertyList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                LuckyHouseSizeProperty property = new LuckyHouseSizeProperty();
                property.FillByDb(i);
                LuckyHouseSizePropertyList.Add(property);
            }
        }
        
        public LuckyHouseSizeProperty GetPropertyByKeyName(int key)
        {
            LuckyHouseSizeProperty result = LuckyHouseSizePropertyList.Find((tmp) => { return tmp.Level == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The count prefix is a short, so this layout covers up to 32767 entries. DeSerialize
            // reads this same prefix to learn how many entries follow.
            RecordHelper.WriteShort(stream, (short)LuckyHouseSizePropertyList.Count);
            foreach (var i in LuckyHouseSizePropertyList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            // A count of zero yields an empty list. Each entry consumes its own bytes, so the
            // stream must be positioned at this list's count when the method is called.
            var size  = RecordHelper.ReadShort(stream);
            LuckyHouseSizePropertyList = new List<LuckyHouseSizeProperty>();
            for(int index = 0; index < size; index ++)
            {
                LuckyHouseSizeProperty a = new LuckyHouseSizeProperty();
                a.DeSerialize(stream);
                LuckyHouseSizePropertyList.Add(a);
            }
        }
    }
}
