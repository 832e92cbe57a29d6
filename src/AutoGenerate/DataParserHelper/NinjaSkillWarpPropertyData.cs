/*
 * Turns db_skill_warp entries into NinjaSkillWarpProperty objects and persists that list in binary
 * form. Entries pass through FillDbData into db_manager, and then WriteProperties rebuilds
 * NinjaSkillWarpPropertyList from them, so the two calls must run in that order. Serialize,
 * DeSerialize and the Level lookup work on the list alone.
 */
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class NinjaSkillWarpPropertyData : DataBase
    {
        public DbClass.db_skill_warp_manager db_manager = new AutoGenerate.DbClass.db_skill_warp_manager();
        public List<AutoGenerate.Data.NinjaSkillWarpProperty> NinjaSkillWarpPropertyList = new List<AutoGenerate.Data.NinjaSkillWarpProperty>();

        public NinjaSkillWarpPropertyData() { }
        public NinjaSkillWarpPropertyData(DataManager manager) : base(manager) { }

        public override void FillDbData(List<AutoGenerate.DbClass.db_base> dbs)
        {
            // The typed foreach casts each element, so an element that is not a db_skill_warp
            // raises InvalidCastException. Nothing is removed, so entries accumulate across calls.
            foreach (DbClass.db_skill_warp dbData in dbs)
            {
                db_manager.AddDbData(dbData);
            }
        }

        public override void WriteProperties()
        {
            // Clearing keeps the list from doubling when this runs again.
            NinjaSkillWarpPropertyList.Clear();
            var list = db_manager.GetDataList();
	        foreach(var info in list)
	        {
			    AutoGenerate.Data.NinjaSkillWarpProperty property = new AutoGenerate.Data.NinjaSkillWarpProperty();
			    property.FillByDb(info);
			    NinjaSkillWarpPropertyList.Add(property);
	        }
        }

        public AutoGenerate.Data.NinjaSkillWarpProperty GetPropertyByKeyName(int key)
        {
            // Returns the first property whose Level equals key, found by a linear scan. With no
            // match, Find yields the default value.
            AutoGenerate.Data.NinjaSkillWarpProperty item = NinjaSkillWarpPropertyList.Find(tmp=>tmp.Level == key);
            return item;
        }

        public override void Serialize(MemoryStream stream)
        {
            // Writes the count as a short and then each item's record. For example, 5 items write
            // 5 then five records, while more than 32767 items wrap the count.
            RecordHelper.WriteShort(stream, (short)NinjaSkillWarpPropertyList.Count);
            foreach (var item in NinjaSkillWarpPropertyList)
            {
                item.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            int count = RecordHelper.ReadShort(stream);
            // Replaces the list instead of clearing it. A non-positive count leaves the new list
            // empty.
            NinjaSkillWarpPropertyList = new List<AutoGenerate.Data.NinjaSkillWarpProperty>();
            for (int i = 0; i < count; i++)
            {
                AutoGenerate.Data.NinjaSkillWarpProperty item = new AutoGenerate.Data.NinjaSkillWarpProperty();
                item.DeSerialize(stream);
                NinjaSkillWarpPropertyList.Add(item);
            }
        }
    }
}
