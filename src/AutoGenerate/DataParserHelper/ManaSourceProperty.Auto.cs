/*
 * Turns db_mana_source rows into ManaSourceProperty entries and keeps them in a list that can be
 * searched by Level and streamed as binary. FillDbData must run before WriteProperties, because
 * WriteProperties only reads what db_manager holds. Serialize writes a short entry count and then
 * each entry, which DeSerialize reads back in the same order.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class ManaSourcePropertyData : DataBase
    {
        public db_mana_source_manager db_manager = new db_mana_source_manager();
        public List<ManaSourceProperty> ManaSourcePropertyList = new List<ManaSourceProperty>();

        public ManaSourcePropertyData()
        { }

        public ManaSourcePropertyData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_mana_source i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            // Clearing before the rebuild keeps the list in step with db_manager's current rows
            // instead of accumulating earlier results.
            ManaSourcePropertyList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                ManaSourceProperty property = new ManaSourceProperty();
                property.FillByDb(i);
                ManaSourcePropertyList.Add(property);
            }
        }
        
        public ManaSourceProperty GetPropertyByKeyName(int key)
        {
            ManaSourceProperty result = ManaSourcePropertyList.Find((tmp) => { return tmp.Level == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)ManaSourcePropertyList.Count);
            foreach (var i in ManaSourcePropertyList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            // A count of 3 reads exactly three entries, each consuming its own bytes, and leaves
            // the stream positioned after the third.
            var size  = RecordHelper.ReadShort(stream);
            ManaSourcePropertyList = new List<ManaSourceProperty>();
            for(int index = 0; index < size; index ++)
            {
                ManaSourceProperty a = new ManaSourceProperty();
                a.DeSerialize(stream);
                ManaSourcePropertyList.Add(a);
            }
        }
    }
}
