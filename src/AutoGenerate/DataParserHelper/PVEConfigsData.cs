/*
 * Converts db_pve_info entries into PVEConfigs objects and persists the list with a short count
 * prefix. FillDbData stages entries in db_manager, and WriteProperties must follow it to rebuild
 * PVEConfigsList. DeSerialize restores only the list, and GetPropertyByKeyName searches it by
 * LevelID.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class PVEConfigsData : DataBase
    {
        public DbClass.db_pve_info_manager db_manager = new AutoGenerate.DbClass.db_pve_info_manager();
        public List<AutoGenerate.Data.PVEConfigs> PVEConfigsList = new List<AutoGenerate.Data.PVEConfigs>();

        public PVEConfigsData() { }
        public PVEConfigsData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // The foreach casts each element to db_pve_info, so a mismatched element throws
            // InvalidCastException. db_manager is not reset, so calls add up.
            foreach (DbClass.db_pve_info dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // Starting from an empty list keeps one PVEConfigs per staged entry.
            PVEConfigsList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.PVEConfigs property = new AutoGenerate.Data.PVEConfigs();
			    property.FillByDb(info);
			    PVEConfigsList.Add(property);
	        }
        }

        public AutoGenerate.Data.PVEConfigs GetPropertyByKeyName(int key)
        {
            // A linear scan that returns the first entry with a matching LevelID, so duplicates
            // resolve to the earliest. A miss gives the default value.
            AutoGenerate.Data.PVEConfigs item = PVEConfigsList.Find(tmp=>tmp.LevelID == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The count is written as a short, which caps a faithful round trip at 32767 entries.
            RecordHelper.WriteShort(stream, (short)PVEConfigsList.Count);
            foreach (var item in PVEConfigsList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            // Mirrors Serialize by reading the short count and then that many records.
            int count = RecordHelper.ReadShort(stream);
            // The list is replaced, not cleared, so any old reference keeps its former contents.
            PVEConfigsList = new List<AutoGenerate.Data.PVEConfigs>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.PVEConfigs item = new AutoGenerate.Data.PVEConfigs();
                item.DeSerialize(stream);
                PVEConfigsList.Add(item);
            }
        }
    }
}
