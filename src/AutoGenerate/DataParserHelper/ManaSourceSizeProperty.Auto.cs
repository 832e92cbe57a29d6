/*
 * Collects db_mana_sourceSize rows in db_manager, converts them into ManaSourceSizeProperty
 * entries, and offers a lookup by Level plus binary save and load of the list. The data path runs
 * from rows to the manager to the list to the stream. DeSerialize rebuilds only the list, so after
 * loading from a stream the manager and the list can hold different contents.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class ManaSourceSizePropertyData : DataBase
    {
        /// <summary>
        /// WriteProperties empties and refills this list, while DeSerialize swaps in a new list
        /// instance.
        /// </summary>
        public db_mana_sourceSize_manager db_manager = new db_mana_sourceSize_manager();
        public List<ManaSourceSizeProperty> ManaSourceSizePropertyList = new List<ManaSourceSizeProperty>();

        public ManaSourceSizePropertyData()
        { }

        public ManaSourceSizePropertyData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_mana_sourceSize i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            ManaSourceSizePropertyList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                ManaSourceSizeProperty property = new ManaSourceSizeProperty();
                property.FillByDb(i);
                ManaSourceSizePropertyList.Add(property);
            }
        }
        
        public ManaSourceSizeProperty GetPropertyByKeyName(int key)
        {
            // The scan stops at the first Level match, so duplicate levels hide all but the
            // earliest entry. A level that is not present yields the default value.
            ManaSourceSizeProperty result = ManaSourceSizePropertyList.Find((tmp) => { return tmp.Level == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)ManaSourceSizePropertyList.Count);
            foreach (var i in ManaSourceSizePropertyList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            var size  = RecordHelper.ReadShort(stream);
            ManaSourceSizePropertyList = new List<ManaSourceSizeProperty>();
            for(int index = 0; index < size; index ++)
            {
                ManaSourceSizeProperty a = new ManaSourceSizeProperty();
                a.DeSerialize(stream);
                ManaSourceSizePropertyList.Add(a);
            }
        }
    }
}
