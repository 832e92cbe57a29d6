/*
 * Holds the frost skill table, keyed by Level, as MageSkillFrostProperty objects derived from
 * db_skill_frost rows. Rows reach db_manager through FillDbData. WriteProperties then rebuilds
 * MageSkillFrostPropertyList, which is the collection Serialize writes and DeSerialize restores.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class MageSkillFrostPropertyData : DataBase
    {
        public db_skill_frost_manager db_manager = new db_skill_frost_manager();
        public List<MageSkillFrostProperty> MageSkillFrostPropertyList = new List<MageSkillFrostProperty>();

        public MageSkillFrostPropertyData()
        { }

        public MageSkillFrostPropertyData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_skill_frost i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            // Without this Clear, calling WriteProperties again would append a duplicate of every
            // entry.
            MageSkillFrostPropertyList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                MageSkillFrostProperty property = new MageSkillFrostProperty();
                property.FillByDb(i);
                MageSkillFrostPropertyList.Add(property);
            }
        }
        
        public MageSkillFrostProperty GetPropertyByKeyName(int key)
        {
            MageSkillFrostProperty result = MageSkillFrostPropertyList.Find((tmp) => { return tmp.Level == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The entry count goes first as a short so a reader knows how many entries to read.
            // The cast limits this layout to 32767 entries.
            RecordHelper.WriteShort(stream, (short)MageSkillFrostPropertyList.Count);
            foreach (var i in MageSkillFrostPropertyList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            var size  = RecordHelper.ReadShort(stream);
            // The list is assigned as a new instance rather than cleared, so a caller still
            // holding the old list sees its old contents.
            MageSkillFrostPropertyList = new List<MageSkillFrostProperty>();
            for(int index = 0; index < size; index ++)
            {
                MageSkillFrostProperty a = new MageSkillFrostProperty();
                a.DeSerialize(stream);
                MageSkillFrostPropertyList.Add(a);
            }
        }
    }
}
