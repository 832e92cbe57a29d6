/*
 * Holds alliance center entries built from db_alliance_center rows, kept in one list keyed by
 * Level. FillDbData puts rows into db_manager, WriteProperties converts them into
 * AllianceCenterPropertyList, and that list is what Serialize writes and DeSerialize replaces.
 * Lookups find nothing until the list has been built from rows or read from a stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class AllianceCenterPropertyData :DataBase
    {
        public db_alliance_center_manager db_manager = new db_alliance_center_manager();
        public List<AllianceCenterProperty> AllianceCenterPropertyList = new List<AllianceCenterProperty>(); 

        public AllianceCenterPropertyData ():base()
        {
		}
		
		public AllianceCenterPropertyData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_alliance_center tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            // Clearing keeps a second call from appending the same entries twice.
            AllianceCenterPropertyList.Clear();
            List<db_alliance_center> tmp_list = db_manager.GetDataList();
            foreach (db_alliance_center tmp in tmp_list)
            {
                AllianceCenterProperty c = new AllianceCenterProperty();
                c.FillByDb(tmp);
                AllianceCenterPropertyList.Add(c);
            }
        }

        public AllianceCenterProperty GetPropertyByKeyName(int key)
        {
            // Levels are compared exactly; a missing level yields the default, a repeated one the
            // first match in list order.
            AllianceCenterProperty c = AllianceCenterPropertyList.Find(tmp => tmp.Level == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            // The count prefix is an Int16, so this layout has room for at most 32767 entries.
            RecordHelper.WriteShort(stream, (Int16)AllianceCenterPropertyList.Count);
            foreach (AllianceCenterProperty tmp in AllianceCenterPropertyList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           int count =RecordHelper.ReadShort(stream);
           AllianceCenterPropertyList = new List<AllianceCenterProperty>();
           for (int i = 0; i < count; i++)
           {
               AllianceCenterProperty tmp = new AllianceCenterProperty();
               tmp.DeSerialize(stream);
               AllianceCenterPropertyList.Add(tmp);
           }
        }


    }
}
