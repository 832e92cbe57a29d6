/*
 * Holds equipment drop setting rows and the data records built from them, and packs those records
 * into a binary stream or unpacks them from one. FillDbData must run before WriteProperties for
 * the list to have content, since WriteProperties rebuilds the list only from db_manager.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class EquipDropSettingData : DataBase
    {
        public DbClass.db_equip_drop_setting_manager db_manager = new DbClass.db_equip_drop_setting_manager();
        public List<AutoGenerate.Data.EquipDropSetting> EquipDropSettingList = new List<AutoGenerate.Data.EquipDropSetting>();

        public EquipDropSettingData() : base() { }
        public EquipDropSettingData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            // Each entry is cast to db_equip_drop_setting by the foreach; an entry of a different
            // row type throws InvalidCastException.
            foreach (DbClass.db_equip_drop_setting tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            EquipDropSettingList.Clear();
            List<DbClass.db_equip_drop_setting> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_equip_drop_setting db_data in tmp_list)
            {
                AutoGenerate.Data.EquipDropSetting tmp = new AutoGenerate.Data.EquipDropSetting();
                tmp.FillByDb(db_data);
                this.EquipDropSettingList.Add(tmp);
            }

        }
        public AutoGenerate.Data.EquipDropSetting GetPropertyByKeyName(System.Int32 key)
        {
            // Finds by ID with a linear scan; the first match in list order is returned, or the
            // type's default if none matches.
            AutoGenerate.Data.EquipDropSetting ret = EquipDropSettingList.Find(tmp => (tmp.ID == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            // Count is narrowed to short, capping the layout at 32767 records; DeSerialize reads
            // this count first.
            RecordHelper.WriteShort(stream, (short)EquipDropSettingList.Count);
            foreach (AutoGenerate.Data.EquipDropSetting tmp in EquipDropSettingList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            int Count = RecordHelper.ReadShort(stream);
            // Assigning a new list rather than clearing leaves any earlier reference to the old
            // list unchanged.
            this.EquipDropSettingList = new List<Data.EquipDropSetting>();
            for(int i = 0; i < Count; i++)
            {
                Data.EquipDropSetting tmp = new Data.EquipDropSetting();
                tmp.DeSerialize(stream);
                this.EquipDropSettingList.Add(tmp);
            }
        }
    }
}
