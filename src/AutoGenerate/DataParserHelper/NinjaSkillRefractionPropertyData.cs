/*
 * Converts db_skill_refraction entries into NinjaSkillRefractionProperty objects and moves that
 * list to and from a count-prefixed binary stream. FillDbData only stages entries in db_manager,
 * and WriteProperties must follow it to turn them into NinjaSkillRefractionPropertyList. After
 * DeSerialize the list alone is filled, and GetPropertyByKeyName searches it by Level, so lookups
 * work on either path.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class NinjaSkillRefractionPropertyData : DataBase
    {
        public DbClass.db_skill_refraction_manager db_manager = new AutoGenerate.DbClass.db_skill_refraction_manager();
        public List<AutoGenerate.Data.NinjaSkillRefractionProperty> NinjaSkillRefractionPropertyList = new List<AutoGenerate.Data.NinjaSkillRefractionProperty>();

        public NinjaSkillRefractionPropertyData() { }
        public NinjaSkillRefractionPropertyData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // The foreach casts every element to db_skill_refraction, so an element of another
            // db_base type throws InvalidCastException. Staged entries from earlier calls are
            // kept.
            foreach (DbClass.db_skill_refraction dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // Emptied first so that repeated calls give one property per entry, in GetDataList
            // order.
            NinjaSkillRefractionPropertyList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.NinjaSkillRefractionProperty property = new AutoGenerate.Data.NinjaSkillRefractionProperty();
			    property.FillByDb(info);
			    NinjaSkillRefractionPropertyList.Add(property);
	        }
        }

        public AutoGenerate.Data.NinjaSkillRefractionProperty GetPropertyByKeyName(int key)
        {
            // Scans the list for the first matching Level, so duplicate levels always return the
            // earliest entry. A missing level gives the type's default value.
            AutoGenerate.Data.NinjaSkillRefractionProperty item = NinjaSkillRefractionPropertyList.Find(tmp=>tmp.Level == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The count is stored as a short, so only lists of up to 32767 entries read back with
            // the right count. Each item then writes its own record.
            RecordHelper.WriteShort(stream, (short)NinjaSkillRefractionPropertyList.Count);
            foreach (var item in NinjaSkillRefractionPropertyList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            // Reads the short count and then that many records, mirroring Serialize. A count of
            // zero or below leaves the list empty.
            int count = RecordHelper.ReadShort(stream);
            // A new list is assigned, so any reference to the previous list keeps its old items.
            NinjaSkillRefractionPropertyList = new List<AutoGenerate.Data.NinjaSkillRefractionProperty>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.NinjaSkillRefractionProperty item = new AutoGenerate.Data.NinjaSkillRefractionProperty();
                item.DeSerialize(stream);
                NinjaSkillRefractionPropertyList.Add(item);
            }
        }
    }
}
