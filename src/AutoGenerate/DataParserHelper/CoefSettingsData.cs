/*
 * Builds coefficient entries from db_Coef rows, keyed by ID, and serializes them. FillDbData
 * stores rows in db_manager, WriteProperties turns them into CoefSettingsList, and
 * GetPropertyByKeyName searches that list. Serialize writes an Int16 count and each record, and
 * DeSerialize reads the same layout back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class CoefSettingsData :DataBase
    {
        public db_Coef_manager db_manager = new db_Coef_manager();
        public List<CoefSettings> CoefSettingsList = new List<CoefSettings>(); 

        public CoefSettingsData ():base()
        {
		}
		
		public CoefSettingsData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            // The cast inside foreach throws for any element that is not a db_Coef, after earlier
            // rows were added.
            foreach (db_Coef tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            // Clearing first makes repeated calls rebuild rather than append.
            CoefSettingsList.Clear();
            List<db_Coef> tmp_list = db_manager.GetDataList();
            foreach (db_Coef tmp in tmp_list)
            {
                CoefSettings c = new CoefSettings();
                c.FillByDb(tmp);
                CoefSettingsList.Add(c);
            }
        }

        public CoefSettings GetPropertyByKeyName(int key)
        {
            // Linear scan by ID; the first match wins, or the type's default if there is none.
            CoefSettings c = CoefSettingsList.Find(tmp => tmp.ID == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (Int16)CoefSettingsList.Count);
            foreach (CoefSettings tmp in CoefSettingsList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           int count =RecordHelper.ReadShort(stream);
           CoefSettingsList = new List<CoefSettings>();
           for (int i = 0; i < count; i++)
           {
               CoefSettings tmp = new CoefSettings();
               tmp.DeSerialize(stream);
               CoefSettingsList.Add(tmp);
           }
        }


    }
}
