/*
 * Converts db_map_centerSize entries into MapCenterSizeProperty objects and persists that list
 * with a short count prefix. Entries flow from FillDbData into db_manager, WriteProperties turns
 * them into the list, and Serialize writes it out. DeSerialize refills only the list, and
 * GetPropertyByKeyName searches it by Level.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class MapCenterSizePropertyData : DataBase
    {
        public DbClass.db_map_centerSize_manager db_manager = new AutoGenerate.DbClass.db_map_centerSize_manager();
        public List<AutoGenerate.Data.MapCenterSizeProperty> MapCenterSizePropertyList = new List<AutoGenerate.Data.MapCenterSizeProperty>();

        public MapCenterSizePropertyData() { }
        public MapCenterSizePropertyData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // An element that is not a db_map_centerSize fails the implicit foreach cast with
            // InvalidCastException. Nothing is cleared, so every call adds to db_manager.
            foreach (DbClass.db_map_centerSize dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // The list is emptied before rebuilding, so it always mirrors the current GetDataList
            // in that order.
            MapCenterSizePropertyList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.MapCenterSizeProperty property = new AutoGenerate.Data.MapCenterSizeProperty();
			    property.FillByDb(info);
			    MapCenterSizePropertyList.Add(property);
	        }
        }

        public AutoGenerate.Data.MapCenterSizeProperty GetPropertyByKeyName(int key)
        {
            // Finds the first property with a matching Level. Duplicate levels resolve to the
            // earliest one, and a missing level gives the default value.
            AutoGenerate.Data.MapCenterSizeProperty item = MapCenterSizePropertyList.Find(tmp=>tmp.Level == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The count goes out as a short. For example, 2 entries write 2 and then two records,
            // while more than 32767 entries wrap the written count.
            RecordHelper.WriteShort(stream, (short)MapCenterSizePropertyList.Count);
            foreach (var item in MapCenterSizePropertyList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            int count = RecordHelper.ReadShort(stream);
            // Assigns a new list instead of clearing the old one. A count read as zero or less
            // leaves it empty.
            MapCenterSizePropertyList = new List<AutoGenerate.Data.MapCenterSizeProperty>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.MapCenterSizeProperty item = new AutoGenerate.Data.MapCenterSizeProperty();
                item.DeSerialize(stream);
                MapCenterSizePropertyList.Add(item);
            }
        }
    }
}
