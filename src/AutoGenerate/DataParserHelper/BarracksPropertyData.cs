/*
 * Keeps barracks entries, one per Level, built from db_barracks rows. FillDbData stores rows in
 * db_manager, WriteProperties creates one BarracksProperty per stored row through FillByDb, and
 * GetPropertyByKeyName searches the result. Serialize and DeSerialize move BarracksPropertyList
 * through a stream as a count plus records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerate.Data;
using AutoGenerate.DbClass;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class BarracksPropertyData :DataBase
    {
        public db_barracks_manager db_manager = new db_barracks_manager();
        public List<BarracksProperty> BarracksPropertyList = new List<BarracksProperty>(); 

        public BarracksPropertyData ():base()
        {
		}
		
		public BarracksPropertyData(DataManager manager):base(manager)
        {
		}

        public override void FillDbData(List<db_base> dbs)
        {
            foreach (db_barracks tmp in dbs)
            {        
                db_manager.AddDbData(tmp);
            }
        }

        public override void WriteProperties()
        {
            // Without this clear, each call would add another full copy of the entries.
            BarracksPropertyList.Clear();
            List<db_barracks> tmp_list = db_manager.GetDataList();
            foreach (db_barracks tmp in tmp_list)
            {
                BarracksProperty c = new BarracksProperty();
                c.FillByDb(tmp);
                BarracksPropertyList.Add(c);
            }
        }

        public BarracksProperty GetPropertyByKeyName(int key)
        {
            // The first entry whose Level equals key is returned; otherwise the type's default.
            BarracksProperty c = BarracksPropertyList.Find(tmp => tmp.Level == key);
            return c;
        }

        public override void Serialize(MemoryStream stream)
        {
            // Count goes first as Int16 so DeSerialize knows how many records follow, e.g. 5 then
            // five records.
            RecordHelper.WriteShort(stream, (Int16)BarracksPropertyList.Count);
            foreach (BarracksProperty tmp in BarracksPropertyList)
            {
                tmp.Serialize(stream);
            }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           int count =RecordHelper.ReadShort(stream);
           BarracksPropertyList = new List<BarracksProperty>();
           for (int i = 0; i < count; i++)
           {
               BarracksProperty tmp = new BarracksProperty();
               // Each entry reads its own record, so the order must match what Serialize wrote.
               tmp.DeSerialize(stream);
               BarracksPropertyList.Add(tmp);
           }
        }


    }
}
