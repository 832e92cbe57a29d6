/*
 * Keeps camp entries from db_camp rows in a list keyed by Level. FillDbData adds rows to
 * db_manager, WriteProperties converts them into CampPropertyList, and GetPropertyByKeyName
 * searches it. Serialize and DeSerialize write and read that list in one shared layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class CampPropertyData :DataBase
    {
        public db_camp_manager db_manager = new db_camp_manager();
        public List<CampProperty> CampPropertyList = new List<CampProperty>(); 

        public CampPropertyData ():base()
        {
		}
		
		public CampPropertyData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_camp tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            // Clearing stops a second call from appending duplicates.
            CampPropertyList.Clear();
            List<db_camp> tmp_list = db_manager.GetDataList();
            foreach (db_camp tmp in tmp_list)
            {
                CampProperty c = new CampProperty();
                c.FillByDb(tmp);
                CampPropertyList.Add(c);
            }
        }

        public CampProperty GetPropertyByKeyName(int key)
        {
            // Exact Level match; first in list order wins, none gives the type's default.
            CampProperty c = CampPropertyList.Find(tmp => tmp.Level == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            // Int16 count prefix, then each entry's record; the count can reach at most 32767.
            RecordHelper.WriteShort(stream, (Int16)CampPropertyList.Count);
            foreach (CampProperty tmp in CampPropertyList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           int count =RecordHelper.ReadShort(stream);
           CampPropertyList = new List<CampProperty>();
           for (int i = 0; i < count; i++)
           {
               CampProperty tmp = new CampProperty();
               // Records are read back in the order Serialize wrote them.
               tmp.DeSerialize(stream);
               CampPropertyList.Add(tmp);
           }
        }


    }
}
