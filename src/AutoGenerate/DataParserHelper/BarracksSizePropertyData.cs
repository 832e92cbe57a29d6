/*
 * Builds barracks size entries from db_barracksSize rows and carries them through a MemoryStream.
 * Rows reach db_manager through FillDbData and become BarracksSizePropertyList in WriteProperties,
 * which GetPropertyByKeyName searches by Level. Serialize writes that list and DeSerialize
 * replaces it from a stream in the same layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class BarracksSizePropertyData :DataBase
    {
        public db_barracksSize_manager db_manager = new db_barracksSize_manager();
        public List<BarracksSizeProperty> BarracksSizePropertyList = new List<BarracksSizeProperty>(); 

        public BarracksSizePropertyData ():base()
        {
		}
		
		/// <summary>
		/// The DataManager only goes to the base constructor; nothing in this class reads it.
		/// </summary>
		public BarracksSizePropertyData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            // Each element is cast to db_barracksSize; any other type throws InvalidCastException,
            // with earlier rows already added.
            foreach (db_barracksSize tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            BarracksSizePropertyList.Clear();
            List<db_barracksSize> tmp_list = db_manager.GetDataList();
            foreach (db_barracksSize tmp in tmp_list)
            {
                BarracksSizeProperty c = new BarracksSizeProperty();
                c.FillByDb(tmp);
                BarracksSizePropertyList.Add(c);
            }
        }

        public BarracksSizeProperty GetPropertyByKeyName(int key)
        {
            // Level match in list order; first match wins, no match gives the type's default.
            BarracksSizeProperty c = BarracksSizePropertyList.Find(tmp => tmp.Level == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteShort(stream, (Int16)BarracksSizePropertyList.Count);
            foreach (BarracksSizeProperty tmp in BarracksSizePropertyList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           int count =RecordHelper.ReadShort(stream);
           // Fresh list: earlier contents are dropped, and a count of zero or less leaves it
           // empty.
           BarracksSizePropertyList = new List<BarracksSizeProperty>();
           for (int i = 0; i < count; i++)
           {
               BarracksSizeProperty tmp = new BarracksSizeProperty();
               tmp.DeSerialize(stream);
               BarracksSizePropertyList.Add(tmp);
           }
        }


    }
}
