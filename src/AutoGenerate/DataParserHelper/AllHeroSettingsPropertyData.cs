/*
 * Builds hero settings entries from db_hero_settings rows and moves them through a binary stream.
 * FillDbData feeds rows to db_manager, WriteProperties turns them into
 * AllHeroSettingsPropertyList, and GetPropertyByKeyName searches that list by HeroName. Serialize
 * and DeSerialize share one layout, so a change to either side must be made to the other as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class AllHeroSettingsPropertyData :DataBase
    {
        public db_hero_settings_manager db_manager = new db_hero_settings_manager();
        public List<AllHeroSettingsProperty> AllHeroSettingsPropertyList = new List<AllHeroSettingsProperty>(); 

        public AllHeroSettingsPropertyData ():base()
        {
		}
		
		public AllHeroSettingsPropertyData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            // Each element is cast by the foreach; one of another type throws InvalidCastException
            // after the earlier rows were already added.
            foreach (db_hero_settings tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            // Clearing first lets a repeated call rebuild the list rather than append duplicate
            // entries.
            AllHeroSettingsPropertyList.Clear();
            List<db_hero_settings> tmp_list = db_manager.GetDataList();
            foreach (db_hero_settings tmp in tmp_list)
            {
                AllHeroSettingsProperty c = new AllHeroSettingsProperty();
                c.FillByDb(tmp);
                AllHeroSettingsPropertyList.Add(c);
            }
        }

        public AllHeroSettingsProperty GetPropertyByKeyName(AutoGenerate.Type.HeroName key)
        {
            // On duplicate HeroName values the first in list order wins; with no match Find
            // returns the type's default.
            AllHeroSettingsProperty c = AllHeroSettingsPropertyList.Find(tmp => tmp.HeroName == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            // Layout is an Int16 count followed by each entry's own record, e.g. 3 entries write 3
            // and then three records.
            RecordHelper.WriteShort(stream, (Int16)AllHeroSettingsPropertyList.Count);
            foreach (AllHeroSettingsProperty tmp in AllHeroSettingsPropertyList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           int count =RecordHelper.ReadShort(stream);
           AllHeroSettingsPropertyList = new List<AllHeroSettingsProperty>();
           for (int i = 0; i < count; i++)
           {
               AllHeroSettingsProperty tmp = new AllHeroSettingsProperty();
               tmp.DeSerialize(stream);
               AllHeroSettingsPropertyList.Add(tmp);
           }
        }


    }
}
