/*
 * Builds Tower4SizeProperty entries from db_tower4Size rows and writes or reads them as a short
 * count followed by each entry's bytes. FillDbData places rows in db_manager, and WriteProperties
 * rebuilds the list from those rows. The Level lookup, Serialize and DeSerialize use only the
 * list, which DeSerialize fills directly from the stream.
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
    public class Tower4SizePropertyData : DataBase
    {
        public db_tower4Size_manager db_manager = new db_tower4Size_manager();
        public List<AutoGenerate.Data.Tower4SizeProperty> Tower4SizePropertyList = new List<AutoGenerate.Data.Tower4SizeProperty>();
        public Tower4SizePropertyData()
        {
        }

        public Tower4SizePropertyData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // Each element is cast to db_tower4Size, so dbs must hold nothing else.
            foreach (db_tower4Size tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clearing first stops a repeated call from duplicating every entry.
            Tower4SizePropertyList.Clear();
            List<db_tower4Size> tmps = db_manager.GetDataList();
            foreach (db_tower4Size tmp in tmps)
            {
                Tower4SizeProperty t = new Tower4SizeProperty();
                t.FillByDb(tmp);
                Tower4SizePropertyList.Add(t);
            }
        }
        public AutoGenerate.Data.Tower4SizeProperty GetPropertyByKeyName(int key)
        {
            // Returns the first entry whose Level equals key, or the type's default when none
            // does.
            AutoGenerate.Data.Tower4SizeProperty result = Tower4SizePropertyList.Find( tmp => tmp.Level == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // Since the count is a short, only lists of up to 32767 entries read back correctly.
            RecordHelper.WriteShort(stream,(short)Tower4SizePropertyList.Count);
	        foreach (var data in Tower4SizePropertyList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    int count = (int)RecordHelper.ReadShort(stream);
            // A new list is assigned instead of clearing, so old references keep the previous
            // entries.
            Tower4SizePropertyList = new List<AutoGenerate.Data.Tower4SizeProperty>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.Tower4SizeProperty tmp = new AutoGenerate.Data.Tower4SizeProperty();
                tmp.DeSerialize(stream);
                Tower4SizePropertyList.Add(tmp);
            }
        }
    }
}
