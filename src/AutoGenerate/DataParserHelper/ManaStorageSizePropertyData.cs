/*
 * Turns staged db_mana_storageSize entries into ManaStorageSizeProperty objects and moves that
 * list to and from a binary stream. FillDbData hands entries to db_manager, and WriteProperties
 * then rebuilds ManaStorageSizePropertyList from them, so it must run after filling. Serialize,
 * DeSerialize and GetPropertyByKeyName use only the list, never db_manager.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class ManaStorageSizePropertyData : DataBase
    {
        public DbClass.db_mana_storageSize_manager db_manager = new AutoGenerate.DbClass.db_mana_storageSize_manager();
        public List<AutoGenerate.Data.ManaStorageSizeProperty> ManaStorageSizePropertyList = new List<AutoGenerate.Data.ManaStorageSizeProperty>();

        public ManaStorageSizePropertyData() { }
        public ManaStorageSizePropertyData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // The foreach casts every element to db_mana_storageSize, so an element of any other
            // db_base type throws InvalidCastException. Nothing is cleared first, so a second call
            // adds its batch on top of the first.
            foreach (DbClass.db_mana_storageSize dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // Clearing first keeps a repeated call from duplicating properties. The list order
            // follows GetDataList.
            ManaStorageSizePropertyList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.ManaStorageSizeProperty property = new AutoGenerate.Data.ManaStorageSizeProperty();
			    property.FillByDb(info);
			    ManaStorageSizePropertyList.Add(property);
	        }
        }

        public AutoGenerate.Data.ManaStorageSizeProperty GetPropertyByKeyName(int key)
        {
            // Scans the list in order by Level and returns the first match, so a later entry with
            // the same level is never returned. With no match, Find gives the type's default
            // value.
            AutoGenerate.Data.ManaStorageSizeProperty item = ManaStorageSizePropertyList.Find(tmp=>tmp.Level == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The count is cast to short, so it reads back as written only for up to 32767
            // entries. For example, 3 entries write 3 and then three records in list order.
            RecordHelper.WriteShort(stream, (short)ManaStorageSizePropertyList.Count);
            foreach (var item in ManaStorageSizePropertyList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            int count = RecordHelper.ReadShort(stream);
            // Replaces the list instead of clearing it, so any reference to the old list keeps its
            // old contents. A zero or negative count leaves the new list empty.
            ManaStorageSizePropertyList = new List<AutoGenerate.Data.ManaStorageSizeProperty>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.ManaStorageSizeProperty item = new AutoGenerate.Data.ManaStorageSizeProperty();
                item.DeSerialize(stream);
                ManaStorageSizePropertyList.Add(item);
            }
        }
    }
}
