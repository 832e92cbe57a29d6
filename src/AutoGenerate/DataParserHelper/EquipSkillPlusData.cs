/*
 * Turns equipment skill-plus rows into records and streams them. Its db_manager is the field that
 * EquipPropertyData.WriteProperties reads through manager.EquipSkillPlusData and hands to each
 * equipment property record, so rows added here through FillDbData are visible there too.
 */
using System.IO;
using System.Collections.Generic;
using System;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class EquipSkillPlusData : DataBase
    {
        /// <summary>
        /// Other data sets read this field, so replacing the instance changes what
        /// EquipPropertyData passes to its records.
        /// </summary>
        public DbClass.db_equip_skill_plus_manager db_manager = new DbClass.db_equip_skill_plus_manager();
        public List<AutoGenerate.Data.EquipSkillPlus> EquipSkillPlusList = new List<AutoGenerate.Data.EquipSkillPlus>();

        public EquipSkillPlusData() : base() { }
        public EquipSkillPlusData(DataManager manager) : base(manager) { }
        public override void FillDbData(List<DbClass.db_base> dbs)
        {
            foreach (DbClass.db_equip_skill_plus tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clearing first keeps repeated calls from doubling the list.
            EquipSkillPlusList.Clear();
            List<DbClass.db_equip_skill_plus> tmp_list = db_manager.GetDataList();
            foreach (DbClass.db_equip_skill_plus db_data in tmp_list)
            {
                AutoGenerate.Data.EquipSkillPlus tmp = new AutoGenerate.Data.EquipSkillPlus();
                tmp.FillByDb(db_data);
                this.EquipSkillPlusList.Add(tmp);
            }

        }
        public AutoGenerate.Data.EquipSkillPlus GetPropertyByKeyName(System.Int32 key)
        {
            // Returns the first record with a matching ID, or the type's default; the scan is
            // linear in the list length.
            AutoGenerate.Data.EquipSkillPlus ret = EquipSkillPlusList.Find(tmp => (tmp.ID == key));
            return ret;
        }
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)EquipSkillPlusList.Count);
            foreach (AutoGenerate.Data.EquipSkillPlus tmp in EquipSkillPlusList)
            {
                tmp.Serialize(stream);
            }   
        }
        public override void DeSerialize(MemoryStream stream)
        {
            // Zero or negative counts skip the loop and leave an empty list.
            int Count = RecordHelper.ReadShort(stream);
            this.EquipSkillPlusList = new List<Data.EquipSkillPlus>();
            for(int i = 0; i < Count; i++)
            {
                Data.EquipSkillPlus tmp = new Data.EquipSkillPlus();
                tmp.DeSerialize(stream);
                this.EquipSkillPlusList.Add(tmp);
            }
        }
    }
}
