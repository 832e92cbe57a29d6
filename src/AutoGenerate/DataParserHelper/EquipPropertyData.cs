/*
 * Builds equipment property records from rows and moves them through a binary stream, keyed by an
 * EquipName value. Unlike the plain row copy in the other data sets, WriteProperties hands each
 * new record the skill-plus db_manager owned by the DataManager's EquipSkillPlusData. This step
 * therefore depends on manager and its EquipSkillPlusData being set, and it sees whatever
 * skill-plus rows that manager holds at the time.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class EquipPropertyData : DataBase
    {
        public DbClass.db_equip_property_manager db_manager = new DbClass.db_equip_property_manager();
        public List<AutoGenerate.Data.EquipProperty> EquipPropertyList = new List<AutoGenerate.Data.EquipProperty>();

        public EquipPropertyData() : base() { }
        public EquipPropertyData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            foreach (DbClass.db_equip_property tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            EquipPropertyList.Clear();
            List<DbClass.db_equip_property> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_equip_property db_data in tmp_list)
            {
                AutoGenerate.Data.EquipProperty tmp = new AutoGenerate.Data.EquipProperty();
                // Set before FillByDb so the record has the skill-plus manager available while
                // filling; if manager is null here, a NullReferenceException is thrown.
                tmp.db_equip_skill_plus_manager = manager.EquipSkillPlusData.db_manager;
                tmp.FillByDb(db_data);
                this.EquipPropertyList.Add(tmp);
            }

        }
        public AutoGenerate.Data.EquipProperty GetPropertyByKeyName(AutoGenerate.Type.EquipName key)
        {
            // Compares EquipName with ==; the first equal record wins and a miss yields the type's
            // default.
            AutoGenerate.Data.EquipProperty ret = EquipPropertyList.Find(tmp => (tmp.EquipName == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)EquipPropertyList.Count);
            foreach (AutoGenerate.Data.EquipProperty tmp in EquipPropertyList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // Reads the 16-bit count written by Serialize, then that many records in the same
            // order.
            int Count = RecordHelper.ReadShort(stream);
            this.EquipPropertyList = new List<Data.EquipProperty>();
            for(int i = 0; i < Count; i++)
            {
                Data.EquipProperty tmp = new Data.EquipProperty();
                tmp.DeSerialize(stream);
                this.EquipPropertyList.Add(tmp);
            }
        }
    }
}
