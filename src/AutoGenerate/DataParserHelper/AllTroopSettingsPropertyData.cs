/*
 * Converts db_troop_settings rows into AllTroopSettingsProperty entries and reads or writes those
 * entries on a MemoryStream. FillDbData collects rows in db_manager, and WriteProperties must run
 * after it to build AllTroopSettingsPropertyList, which GetPropertyByKeyName then searches by
 * TroopName. DeSerialize fills the same list from a stream instead and leaves db_manager
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class AllTroopSettingsPropertyData :DataBase
    {
        public db_troop_settings_manager db_manager = new db_troop_settings_manager();
        public List<AllTroopSettingsProperty> AllTroopSettingsPropertyList = new List<AllTroopSettingsProperty>(); 

        public AllTroopSettingsPropertyData ():base()
        {
		}
		
		public AllTroopSettingsPropertyData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            // An element that is not a db_troop_settings makes the foreach cast throw; nothing
            // here clears db_manager, so repeated calls add to what it already holds.
            foreach (db_troop_settings tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            AllTroopSettingsPropertyList.Clear();
            List<db_troop_settings> tmp_list = db_manager.GetDataList();
            foreach (db_troop_settings tmp in tmp_list)
            {
                AllTroopSettingsProperty c = new AllTroopSettingsProperty();
                c.FillByDb(tmp);
                AllTroopSettingsPropertyList.Add(c);
            }
        }

        public AllTroopSettingsProperty GetPropertyByKeyName(AutoGenerate.Type.TroopName key)
        {
            // Scans in list order and returns the first TroopName match, or the type's default
            // when there is none.
            AllTroopSettingsProperty c = AllTroopSettingsPropertyList.Find(tmp => tmp.TroopName == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (Int16)AllTroopSettingsPropertyList.Count);
            foreach (AllTroopSettingsProperty tmp in AllTroopSettingsPropertyList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           // Reads the count Serialize wrote as Int16; zero or less gives an empty list, while 2
           // reads two records in a row.
           int count =RecordHelper.ReadShort(stream);
           AllTroopSettingsPropertyList = new List<AllTroopSettingsProperty>();
           for (int i = 0; i < count; i++)
           {
               AllTroopSettingsProperty tmp = new AllTroopSettingsProperty();
               tmp.DeSerialize(stream);
               AllTroopSettingsPropertyList.Add(tmp);
           }
        }


    }
}
