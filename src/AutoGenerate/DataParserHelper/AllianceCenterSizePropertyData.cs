/*
 * Turns db_alliance_centerSize rows into AllianceCenterSizeProperty entries and serializes them
 * for a MemoryStream. Rows pass from FillDbData into db_manager, WriteProperties rebuilds
 * AllianceCenterSizePropertyList from that manager, and GetPropertyByKeyName finds an entry by
 * Level. DeSerialize reads back exactly what Serialize writes, a count and then one record per
 * entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class AllianceCenterSizePropertyData :DataBase
    {
        /// <summary>
        /// One manager per instance; in this class it is filled only by FillDbData and read only by
        /// WriteProperties.
        /// </summary>
        public db_alliance_centerSize_manager db_manager = new db_alliance_centerSize_manager();
        public List<AllianceCenterSizeProperty> AllianceCenterSizePropertyList = new List<AllianceCenterSizeProperty>(); 

        public AllianceCenterSizePropertyData ():base()
        {
		}
		
		public AllianceCenterSizePropertyData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            // The foreach casts every element, so a row of another type throws partway through,
            // after earlier rows were added.
            foreach (db_alliance_centerSize tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            AllianceCenterSizePropertyList.Clear();
            List<db_alliance_centerSize> tmp_list = db_manager.GetDataList();
            foreach (db_alliance_centerSize tmp in tmp_list)
            {
                AllianceCenterSizeProperty c = new AllianceCenterSizeProperty();
                c.FillByDb(tmp);
                AllianceCenterSizePropertyList.Add(c);
            }
        }

        public AllianceCenterSizeProperty GetPropertyByKeyName(int key)
        {
            // Linear search by Level; returns the first match or the type's default.
            AllianceCenterSizeProperty c = AllianceCenterSizePropertyList.Find(tmp => tmp.Level == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (Int16)AllianceCenterSizePropertyList.Count);
            foreach (AllianceCenterSizeProperty tmp in AllianceCenterSizePropertyList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           int count =RecordHelper.ReadShort(stream);
           // A new list replaces the old one, so code still holding the old list keeps its
           // previous contents.
           AllianceCenterSizePropertyList = new List<AllianceCenterSizeProperty>();
           for (int i = 0; i < count; i++)
           {
               AllianceCenterSizeProperty tmp = new AllianceCenterSizeProperty();
               tmp.DeSerialize(stream);
               AllianceCenterSizePropertyList.Add(tmp);
           }
        }


    }
}
