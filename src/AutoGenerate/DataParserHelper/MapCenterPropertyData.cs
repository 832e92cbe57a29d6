/*
 * Builds MapCenterProperty objects from db_map_center entries staged in db_manager, and saves or
 * loads that list as a count-prefixed binary block. WriteProperties depends on FillDbData having
 * run first. After DeSerialize only the list is filled, which is all GetPropertyByKeyName needs.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class MapCenterPropertyData : DataBase
    {
        public DbClass.db_map_center_manager db_manager = new AutoGenerate.DbClass.db_map_center_manager();
        public List<AutoGenerate.Data.MapCenterProperty> MapCenterPropertyList = new List<AutoGenerate.Data.MapCenterProperty>();

        public MapCenterPropertyData() { }
        public MapCenterPropertyData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // Each element is cast to db_map_center as the loop runs, so a mismatched element
            // throws InvalidCastException. Earlier entries are not removed, so batches accumulate.
            foreach (DbClass.db_map_center dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // Rebuilding from an empty list means calling this again yields one property per entry
            // rather than doubles.
            MapCenterPropertyList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.MapCenterProperty property = new AutoGenerate.Data.MapCenterProperty();
			    property.FillByDb(info);
			    MapCenterPropertyList.Add(property);
	        }
        }

        public AutoGenerate.Data.MapCenterProperty GetPropertyByKeyName(int key)
        {
            // Returns the first property whose Level equals key, or the type's default value when
            // none matches. The lookup is a linear scan of the list.
            AutoGenerate.Data.MapCenterProperty item = MapCenterPropertyList.Find(tmp=>tmp.Level == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // Writes a 16-bit count followed by each item's own record. Lists over 32767 entries
            // do not round-trip, because of the short cast.
            RecordHelper.WriteShort(stream, (short)MapCenterPropertyList.Count);
            foreach (var item in MapCenterPropertyList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            // Must read the same layout that Serialize writes: the short count, then that many
            // records.
            int count = RecordHelper.ReadShort(stream);
            // A fresh list is assigned rather than cleared, so the old instance held elsewhere is
            // left unchanged.
            MapCenterPropertyList = new List<AutoGenerate.Data.MapCenterProperty>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.MapCenterProperty item = new AutoGenerate.Data.MapCenterProperty();
                item.DeSerialize(stream);
                MapCenterPropertyList.Add(item);
            }
        }
    }
}
