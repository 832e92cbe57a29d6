/*
 * Builds Tower3SizeProperty entries from db_tower3Size rows and stores them as a short count
 * followed by each entry's bytes. Rows enter db_manager through FillDbData, and WriteProperties
 * converts them into the list. Lookups by Level and both stream methods touch only that list, so
 * it must be built or deserialized before use.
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
    public class Tower3SizePropertyData : DataBase
    {
        public db_tower3Size_manager db_manager = new db_tower3Size_manager();
        public List<AutoGenerate.Data.Tower3SizeProperty> Tower3SizePropertyList = new List<AutoGenerate.Data.Tower3SizeProperty>();
        public Tower3SizePropertyData()
        {
        }

        public Tower3SizePropertyData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // Each element is cast to db_tower3Size, so any other row type throws here.
            foreach (db_tower3Size tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Emptying first keeps the list from holding the same rows twice after a second call.
            Tower3SizePropertyList.Clear();
            List<db_tower3Size> tmps = db_manager.GetDataList();
            foreach (db_tower3Size tmp in tmps)
            {
                Tower3SizeProperty t = new Tower3SizeProperty();
                t.FillByDb(tmp);
                Tower3SizePropertyList.Add(t);
            }
        }
        public AutoGenerate.Data.Tower3SizeProperty GetPropertyByKeyName(int key)
        {
            // First match by Level is returned, or the type's default if there is none.
            AutoGenerate.Data.Tower3SizeProperty result = Tower3SizePropertyList.Find( tmp => tmp.Level == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // The count is a short, so lists above 32767 entries cannot be written faithfully.
            RecordHelper.WriteShort(stream,(short)Tower3SizePropertyList.Count);
	        foreach (var data in Tower3SizePropertyList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    int count = (int)RecordHelper.ReadShort(stream);
            // Replacing the list means earlier references to it still show the old contents.
            Tower3SizePropertyList = new List<AutoGenerate.Data.Tower3SizeProperty>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.Tower3SizeProperty tmp = new AutoGenerate.Data.Tower3SizeProperty();
                tmp.DeSerialize(stream);
                Tower3SizePropertyList.Add(tmp);
            }
        }
    }
}
