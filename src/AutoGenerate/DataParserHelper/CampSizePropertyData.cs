/*
 * Converts db_campSize rows into CampSizeProperty entries and moves them through a MemoryStream.
 * FillDbData feeds rows into db_manager, and WriteProperties must follow to build
 * CampSizePropertyList, which GetPropertyByKeyName searches by Level. DeSerialize fills the same
 * list from a stream without touching db_manager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class CampSizePropertyData :DataBase
    {
        public db_campSize_manager db_manager = new db_campSize_manager();
        public List<CampSizeProperty> CampSizePropertyList = new List<CampSizeProperty>(); 

        public CampSizePropertyData ():base()
        {
		}
		
		public CampSizePropertyData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            // Every element is cast to db_campSize; a row of another type throws
            // InvalidCastException partway through.
            foreach (db_campSize tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            CampSizePropertyList.Clear();
            List<db_campSize> tmp_list = db_manager.GetDataList();
            foreach (db_campSize tmp in tmp_list)
            {
                CampSizeProperty c = new CampSizeProperty();
                c.FillByDb(tmp);
                CampSizePropertyList.Add(c);
            }
        }

        public CampSizeProperty GetPropertyByKeyName(int key)
        {
            // Returns the first entry with this Level, or the type's default when none exists.
            CampSizeProperty c = CampSizePropertyList.Find(tmp => tmp.Level == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (Int16)CampSizePropertyList.Count);
            foreach (CampSizeProperty tmp in CampSizePropertyList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           // A count of zero or less gives an empty list; 3 reads three records.
           int count =RecordHelper.ReadShort(stream);
           // A new list replaces the old, so earlier entries are dropped.
           CampSizePropertyList = new List<CampSizeProperty>();
           for (int i = 0; i < count; i++)
           {
               CampSizeProperty tmp = new CampSizeProperty();
               tmp.DeSerialize(stream);
               CampSizePropertyList.Add(tmp);
           }
        }


    }
}
