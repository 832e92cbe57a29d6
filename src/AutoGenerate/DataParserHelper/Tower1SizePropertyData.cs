/*
 * Builds Tower1SizeProperty entries from db_tower1Size rows and stores them as a short count
 * followed by each entry's bytes. Rows reach db_manager through FillDbData, and WriteProperties
 * converts them into the list. Lookup by Level, Serialize and DeSerialize use only the list, so
 * the list must be built or loaded before the other calls.
 */
using System;
using UnityEngine;
using AutoGenerate.Data;
using AutoGenerate.DbClass;
using System.Collections.Generic;
using System.IO;

namespace AutoGenerate.DataParserHelper
{
    [Serializable]
    public class Tower1SizePropertyData : DataBase
    {
        public db_tower1Size_manager db_manager = new db_tower1Size_manager();
        public List<AutoGenerate.Data.Tower1SizeProperty> Tower1SizePropertyList = new List<AutoGenerate.Data.Tower1SizeProperty>();
        public Tower1SizePropertyData()
        {
        }

        public Tower1SizePropertyData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // The foreach casts every element to db_tower1Size, so any other row type throws.
            foreach (db_tower1Size tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Emptying the list first keeps a second call from adding the same rows twice.
            Tower1SizePropertyList.Clear();
            List<db_tower1Size> tmps = db_manager.GetDataList();
            foreach (db_tower1Size tmp in tmps)
            {
                Tower1SizeProperty t = new Tower1SizeProperty();
                t.FillByDb(tmp);
                Tower1SizePropertyList.Add(t);
            }
        }
        public AutoGenerate.Data.Tower1SizeProperty GetPropertyByKeyName(int key)
        {
            // Returns the first entry with this Level, or the type's default if none has it.
            AutoGenerate.Data.Tower1SizeProperty result = Tower1SizePropertyList.Find( tmp => tmp.Level == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // The short count limits the stream to 32767 entries.
            RecordHelper.WriteShort(stream,(short)Tower1SizePropertyList.Count);
	        foreach (var data in Tower1SizePropertyList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    int count = (int)RecordHelper.ReadShort(stream);
            // The old list object is replaced rather than cleared, so earlier references to it do
            // not see the loaded entries.
            Tower1SizePropertyList = new List<AutoGenerate.Data.Tower1SizeProperty>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.Tower1SizeProperty tmp = new AutoGenerate.Data.Tower1SizeProperty();
                tmp.DeSerialize(stream);
                Tower1SizePropertyList.Add(tmp);
            }
        }
    }
}
