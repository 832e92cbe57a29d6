/*
 * Keeps the Tower3Property entries derived from db_tower3 rows. FillDbData hands rows to
 * db_manager, and WriteProperties converts them into the list. The list can be searched by Level
 * or written and read as a short count followed by each entry.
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
    public class Tower3PropertyData : DataBase
    {
        public db_tower3_manager db_manager = new db_tower3_manager();
        public List<AutoGenerate.Data.Tower3Property> Tower3PropertyList = new List<AutoGenerate.Data.Tower3Property>();
        public Tower3PropertyData()
        {
        }

        public Tower3PropertyData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // The foreach casts each element, so dbs must contain only db_tower3 rows.
            foreach (db_tower3 tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clears before rebuilding so repeated calls give the same list.
            Tower3PropertyList.Clear();
            List<db_tower3> tmps = db_manager.GetDataList();
            foreach (db_tower3 tmp in tmps)
            {
                Tower3Property t = new Tower3Property();
                t.FillByDb(tmp);
                Tower3PropertyList.Add(t);
            }
        }
        public AutoGenerate.Data.Tower3Property GetPropertyByKeyName(int key)
        {
            // Returns the earliest entry with this Level; an absent level gives the type's
            // default.
            AutoGenerate.Data.Tower3Property result = Tower3PropertyList.Find( tmp => tmp.Level == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // Example: four entries write the short 4, then the four entries in order; over 32767
            // entries the count no longer fits.
            RecordHelper.WriteShort(stream,(short)Tower3PropertyList.Count);
	        foreach (var data in Tower3PropertyList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    // Zero or a negative count gives an empty list.
		    int count = (int)RecordHelper.ReadShort(stream);
            Tower3PropertyList = new List<AutoGenerate.Data.Tower3Property>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.Tower3Property tmp = new AutoGenerate.Data.Tower3Property();
                tmp.DeSerialize(stream);
                Tower3PropertyList.Add(tmp);
            }
        }
    }
}
