/*
 * Builds Tower2SizeProperty entries from db_tower2Size rows and saves or loads them as a short
 * count followed by each entry's bytes. FillDbData places rows in db_manager, and WriteProperties
 * rebuilds the list from it. The Level lookup and both stream methods use only the list, which
 * DeSerialize can fill without db_manager.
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
    public class Tower2SizePropertyData : DataBase
    {
        public db_tower2Size_manager db_manager = new db_tower2Size_manager();
        public List<AutoGenerate.Data.Tower2SizeProperty> Tower2SizePropertyList = new List<AutoGenerate.Data.Tower2SizeProperty>();
        public Tower2SizePropertyData()
        {
        }

        public Tower2SizePropertyData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // Every element of dbs is cast to db_tower2Size, so any other type makes the loop
            // throw.
            foreach (db_tower2Size tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clearing first stops repeated calls from piling up duplicates.
            Tower2SizePropertyList.Clear();
            List<db_tower2Size> tmps = db_manager.GetDataList();
            foreach (db_tower2Size tmp in tmps)
            {
                Tower2SizeProperty t = new Tower2SizeProperty();
                t.FillByDb(tmp);
                Tower2SizePropertyList.Add(t);
            }
        }
        public AutoGenerate.Data.Tower2SizeProperty GetPropertyByKeyName(int key)
        {
            // The first entry whose Level equals key is returned, or the type's default when none
            // matches.
            AutoGenerate.Data.Tower2SizeProperty result = Tower2SizePropertyList.Find( tmp => tmp.Level == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // The count must fit in a short, so at most 32767 entries round-trip.
            RecordHelper.WriteShort(stream,(short)Tower2SizePropertyList.Count);
	        foreach (var data in Tower2SizePropertyList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    int count = (int)RecordHelper.ReadShort(stream);
            // A fresh list is assigned, so code holding the old list keeps its old entries.
            Tower2SizePropertyList = new List<AutoGenerate.Data.Tower2SizeProperty>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.Tower2SizeProperty tmp = new AutoGenerate.Data.Tower2SizeProperty();
                tmp.DeSerialize(stream);
                Tower2SizePropertyList.Add(tmp);
            }
        }
    }
}
