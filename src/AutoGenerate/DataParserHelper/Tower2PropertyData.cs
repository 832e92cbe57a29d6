/*
 * Keeps the Tower2Property entries derived from db_tower2 rows. FillDbData loads rows into
 * db_manager, and WriteProperties turns them into the list. The list is searched by Level, and
 * Serialize and DeSerialize move it to and from a stream as a short count followed by entries.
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
    public class Tower2PropertyData : DataBase
    {
        public db_tower2_manager db_manager = new db_tower2_manager();
        public List<AutoGenerate.Data.Tower2Property> Tower2PropertyList = new List<AutoGenerate.Data.Tower2Property>();
        public Tower2PropertyData()
        {
        }

        public Tower2PropertyData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // Each element is cast to db_tower2, so dbs must hold only that row type.
            foreach (db_tower2 tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clears first so the list is an exact rebuild, not an append.
            Tower2PropertyList.Clear();
            List<db_tower2> tmps = db_manager.GetDataList();
            foreach (db_tower2 tmp in tmps)
            {
                Tower2Property t = new Tower2Property();
                t.FillByDb(tmp);
                Tower2PropertyList.Add(t);
            }
        }
        public AutoGenerate.Data.Tower2Property GetPropertyByKeyName(int key)
        {
            // With duplicate levels only the first entry in list order is returned; a missing
            // level gives the type's default.
            AutoGenerate.Data.Tower2Property result = Tower2PropertyList.Find( tmp => tmp.Level == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // Example: two entries write the short 2 followed by both entries; counts over 32767
            // do not fit.
            RecordHelper.WriteShort(stream,(short)Tower2PropertyList.Count);
	        foreach (var data in Tower2PropertyList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    // A count of zero or less leaves the list empty.
		    int count = (int)RecordHelper.ReadShort(stream);
            Tower2PropertyList = new List<AutoGenerate.Data.Tower2Property>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.Tower2Property tmp = new AutoGenerate.Data.Tower2Property();
                tmp.DeSerialize(stream);
                Tower2PropertyList.Add(tmp);
            }
        }
    }
}
