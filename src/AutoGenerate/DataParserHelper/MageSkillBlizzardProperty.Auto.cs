/*
 * Keeps per-level blizzard skill entries. db_skill_blizzard rows enter db_manager through
 * FillDbData, WriteProperties converts them into MageSkillBlizzardProperty objects, and
 * GetPropertyByKeyName finds an entry by Level. The list can also be written to and rebuilt from a
 * MemoryStream as a short count followed by each entry, with both directions walking the list in
 * the same order.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class MageSkillBlizzardPropertyData : DataBase
    {
        public db_skill_blizzard_manager db_manager = new db_skill_blizzard_manager();
        public List<MageSkillBlizzardProperty> MageSkillBlizzardPropertyList = new List<MageSkillBlizzardProperty>();

        public MageSkillBlizzardPropertyData()
        { }

        public MageSkillBlizzardPropertyData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            // Every element must be a db_skill_blizzard. The foreach cast throws on any other
            // db_base subtype, after the earlier elements were already handed to the manager.
            foreach (db_skill_blizzard i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            MageSkillBlizzardPropertyList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                MageSkillBlizzardProperty property = new MageSkillBlizzardProperty();
                property.FillByDb(i);
                MageSkillBlizzardPropertyList.Add(property);
            }
        }
        
        public MageSkillBlizzardProperty GetPropertyByKeyName(int key)
        {
            // With two entries at the same Level, the earlier one in the list is returned. Asking
            // for a level that is not present gives the default value.
            MageSkillBlizzardProperty result = MageSkillBlizzardPropertyList.Find((tmp) => { return tmp.Level == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)MageSkillBlizzardPropertyList.Count);
            foreach (var i in MageSkillBlizzardPropertyList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            var size  = RecordHelper.ReadShort(stream);
            MageSkillBlizzardPropertyList = new List<MageSkillBlizzardProperty>();
            for(int index = 0; index < size; index ++)
            {
                MageSkillBlizzardProperty a = new MageSkillBlizzardProperty();
                a.DeSerialize(stream);
                MageSkillBlizzardPropertyList.Add(a);
            }
        }
    }
}
