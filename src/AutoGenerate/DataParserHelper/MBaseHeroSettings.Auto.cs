/*
 * Builds MBaseHeroSettings entries from db_mBaseHero rows and carries them through binary
 * serialization. FillDbData feeds db_manager, WriteProperties rebuilds the list from it, and
 * Serialize and DeSerialize write and read a short count plus each entry in list order. Lookup
 * here takes a float key rather than an integer.
 */
using System.Collections.Generic;
using System.IO;
using AutoGenerate.DbClass;
using AutoGenerate.Data;

namespace AutoGenerate.DataParserHelper
{
    [System.Serializable]
    public class MBaseHeroSettingsData : DataBase
    {
        public db_mBaseHero_manager db_manager = new db_mBaseHero_manager();
        /// <summary>
        /// The list is public and initialized inline, so even the parameterless constructor leaves
        /// an empty, usable list.
        /// </summary>
        public List<MBaseHeroSettings> MBaseHeroSettingsList = new List<MBaseHeroSettings>();

        public MBaseHeroSettingsData()
        { }

        public MBaseHeroSettingsData(DataManager manager)
            : base(manager)
        { }

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_mBaseHero i in dbs)
            {
                db_manager.AddDbData(i);
            }
        }

        public override void WriteProperties()
        {
            MBaseHeroSettingsList.Clear();
            var list = db_manager.GetDataList();
            foreach (var i in list)
            {
                MBaseHeroSettings property = new MBaseHeroSettings();
                property.FillByDb(i);
                MBaseHeroSettingsList.Add(property);
            }
        }
        
        public MBaseHeroSettings GetPropertyByKeyName(float key)
        {
            // Compares BaseLVFormBase with ==, so only an exactly equal float matches. A key of 2f
            // finds an entry holding 2f, while a key of 1.99999f finds nothing and the default
            // value is returned.
            MBaseHeroSettings result = MBaseHeroSettingsList.Find((tmp) => { return tmp.BaseLVFormBase == key; });
			return result;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (short)MBaseHeroSettingsList.Count);
            foreach (var i in MBaseHeroSettingsList)
            {
                i.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
            var size  = RecordHelper.ReadShort(stream);
            MBaseHeroSettingsList = new List<MBaseHeroSettings>();
            for(int index = 0; index < size; index ++)
            {
                MBaseHeroSettings a = new MBaseHeroSettings();
                a.DeSerialize(stream);
                MBaseHeroSettingsList.Add(a);
            }
        }
    }
}
