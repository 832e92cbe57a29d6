/*
 * Converts equipment drop rule rows into data records and moves those records through a binary
 * stream. Rows gathered by FillDbData into db_manager become EquipDropRuleList in WriteProperties.
 * Serialize writes that list as a 16-bit count plus the records, and DeSerialize reads the same
 * layout back.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class EquipDropRuleData : DataBase
    {
        public DbClass.db_equip_drop_rule_manager db_manager = new DbClass.db_equip_drop_rule_manager();
        public List<AutoGenerate.Data.EquipDropRule> EquipDropRuleList = new List<AutoGenerate.Data.EquipDropRule>();

        public EquipDropRuleData() : base() { }
        public EquipDropRuleData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            // The typed foreach casts each entry, so a row of any other type throws
            // InvalidCastException.
            foreach (DbClass.db_equip_drop_rule tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clearing first lets repeated calls rebuild the list rather than append duplicates.
            EquipDropRuleList.Clear();
            List<DbClass.db_equip_drop_rule> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_equip_drop_rule db_data in tmp_list)
            {
                AutoGenerate.Data.EquipDropRule tmp = new AutoGenerate.Data.EquipDropRule();
                tmp.FillByDb(db_data);
                this.EquipDropRuleList.Add(tmp);
            }

        }
        public AutoGenerate.Data.EquipDropRule GetPropertyByKeyName(System.Int32 key)
        {
            // Linear scan on ID: with duplicate IDs the earliest wins, and with no match Find
            // returns the type's default.
            AutoGenerate.Data.EquipDropRule ret = EquipDropRuleList.Find(tmp => (tmp.ID == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)EquipDropRuleList.Count);
            foreach (AutoGenerate.Data.EquipDropRule tmp in EquipDropRuleList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // Must mirror Serialize: one short count, then that many records; a count of zero
            // leaves an empty list.
            int Count = RecordHelper.ReadShort(stream);
            this.EquipDropRuleList = new List<Data.EquipDropRule>();
            for(int i = 0; i < Count; i++)
            {
                Data.EquipDropRule tmp = new Data.EquipDropRule();
                tmp.DeSerialize(stream);
                this.EquipDropRuleList.Add(tmp);
            }
        }
    }
}
