/*
 * Keeps the Tower1Property entries derived from db_tower1 rows. FillDbData hands rows to
 * db_manager, and WriteProperties rebuilds the list from it. The list is then looked up by Level
 * or written out as a short count plus the entries, and DeSerialize restores it directly from a
 * stream.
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
    public class Tower1PropertyData : DataBase
    {
        public db_tower1_manager db_manager = new db_tower1_manager();
        public List<AutoGenerate.Data.Tower1Property> Tower1PropertyList = new List<AutoGenerate.Data.Tower1Property>();
        public Tower1PropertyData()
        {
        }

        public Tower1PropertyData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // Each element is cast to db_tower1, so dbs must hold only that row type.
            foreach (db_tower1 tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clearing makes WriteProperties repeatable without duplicating entries.
            Tower1PropertyList.Clear();
            List<db_tower1> tmps = db_manager.GetDataList();
            foreach (db_tower1 tmp in tmps)
            {
                Tower1Property t = new Tower1Property();
                t.FillByDb(tmp);
                Tower1PropertyList.Add(t);
            }
        }
        public AutoGenerate.Data.Tower1Property GetPropertyByKeyName(int key)
        {
            // First entry whose Level equals key wins; the type's default is returned when no
            // level matches.
            AutoGenerate.Data.Tower1Property result = Tower1PropertyList.Find( tmp => tmp.Level == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // Example: with 5 levels the short 5 is written, then each level's bytes in list
            // order; more than 32767 entries cannot be counted this way.
            RecordHelper.WriteShort(stream,(short)Tower1PropertyList.Count);
	        foreach (var data in Tower1PropertyList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    // A non-positive count yields an empty list.
		    int count = (int)RecordHelper.ReadShort(stream);
            Tower1PropertyList = new List<AutoGenerate.Data.Tower1Property>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.Tower1Property tmp = new AutoGenerate.Data.Tower1Property();
                tmp.DeSerialize(stream);
                Tower1PropertyList.Add(tmp);
            }
        }
    }
}
