/*
 * Maps equipment quality setting rows to data records and serializes them. Rows reach db_manager
 * via FillDbData, and WriteProperties rebuilds EquipQualitySettingList from them. Serialize and
 * DeSerialize move the list as a short count followed by each record's own bytes.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class EquipQualitySettingData : DataBase
    {
        public DbClass.db_equip_quality_setting_manager db_manager = new DbClass.db_equip_quality_setting_manager();
        public List<AutoGenerate.Data.EquipQualitySetting> EquipQualitySettingList = new List<AutoGenerate.Data.EquipQualitySetting>();

        public EquipQualitySettingData() : base() { }
        public EquipQualitySettingData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            // Entries are cast to db_equip_quality_setting; any other row type throws
            // InvalidCastException.
            foreach (DbClass.db_equip_quality_setting tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            EquipQualitySettingList.Clear();
            List<DbClass.db_equip_quality_setting> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_equip_quality_setting db_data in tmp_list)
            {
                AutoGenerate.Data.EquipQualitySetting tmp = new AutoGenerate.Data.EquipQualitySetting();
                tmp.FillByDb(db_data);
                this.EquipQualitySettingList.Add(tmp);
            }

        }
        public AutoGenerate.Data.EquipQualitySetting GetPropertyByKeyName(System.Int32 key)
        {
            // Keyed by Quality rather than an ID: the first record whose Quality equals key is
            // returned, else the type's default, so duplicate qualities hide later records.
            AutoGenerate.Data.EquipQualitySetting ret = EquipQualitySettingList.Find(tmp => (tmp.Quality == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            // With five records the stream gets the short 5 and then five record blocks; a count
            // above 32767 does not fit the short.
            RecordHelper.WriteShort(stream, (short)EquipQualitySettingList.Count);
            foreach (AutoGenerate.Data.EquipQualitySetting tmp in EquipQualitySettingList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            int Count = RecordHelper.ReadShort(stream);
            // The old list is replaced, not cleared, and db_manager is left as it was.
            this.EquipQualitySettingList = new List<Data.EquipQualitySetting>();
            for(int i = 0; i < Count; i++)
            {
                Data.EquipQualitySetting tmp = new Data.EquipQualitySetting();
                tmp.DeSerialize(stream);
                this.EquipQualitySettingList.Add(tmp);
            }
        }
    }
}
