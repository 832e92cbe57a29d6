/*
 * Keeps the Tower4Property entries derived from db_tower4 rows. FillDbData loads rows into
 * db_manager, and WriteProperties converts them into the list. The list is looked up by Level, and
 * Serialize and DeSerialize store and restore it as a short count plus entries.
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
    public class Tower4PropertyData : DataBase
    {
        public db_tower4_manager db_manager = new db_tower4_manager();
        public List<AutoGenerate.Data.Tower4Property> Tower4PropertyList = new List<AutoGenerate.Data.Tower4Property>();
        public Tower4PropertyData()
        {
        }

        public Tower4PropertyData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // All elements of dbs must be db_tower4, since the foreach casts each one.
            foreach (db_tower4 tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clearing first makes each call a full rebuild from db_manager.
            Tower4PropertyList.Clear();
            List<db_tower4> tmps = db_manager.GetDataList();
            foreach (db_tower4 tmp in tmps)
            {
                Tower4Property t = new Tower4Property();
                t.FillByDb(tmp);
                Tower4PropertyList.Add(t);
            }
        }
        public AutoGenerate.Data.Tower4Property GetPropertyByKeyName(int key)
        {
            // Duplicate levels return only the first in list order; a missing level returns the
            // type's default.
            AutoGenerate.Data.Tower4Property result = Tower4PropertyList.Find( tmp => tmp.Level == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // Example: three entries write the short 3 and then each entry; more than 32767
            // entries overflow the count.
            RecordHelper.WriteShort(stream,(short)Tower4PropertyList.Count);
	        foreach (var data in Tower4PropertyList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    // A non-positive count leaves the list empty.
		    int count = (int)RecordHelper.ReadShort(stream);
            Tower4PropertyList = new List<AutoGenerate.Data.Tower4Property>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.Tower4Property tmp = new AutoGenerate.Data.Tower4Property();
                tmp.DeSerialize(stream);
                Tower4PropertyList.Add(tmp);
            }
        }
    }
}
