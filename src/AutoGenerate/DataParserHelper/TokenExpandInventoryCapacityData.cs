/*
 * Converts db_TokenExpandInventory rows into TokenExpandInventoryCapacity entries held in a public
 * list, with lookup by ID and a binary form made of a short count followed by each entry. Rows go
 * into db_manager through FillDbData, and WriteProperties builds the list from them. Serialize and
 * DeSerialize work on the list alone, so deserializing leaves db_manager untouched.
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
    public class TokenExpandInventoryCapacityData : DataBase
    {
        public db_TokenExpandInventory_manager db_manager = new db_TokenExpandInventory_manager();
        public List<AutoGenerate.Data.TokenExpandInventoryCapacity> TokenExpandInventoryCapacityList = new List<AutoGenerate.Data.TokenExpandInventoryCapacity>();
        public TokenExpandInventoryCapacityData()
        {
        }

        public TokenExpandInventoryCapacityData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // The explicit element type makes the foreach cast each row, so a row that is not a
            // db_TokenExpandInventory throws.
            foreach (db_TokenExpandInventory tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Clears before rebuilding so the list mirrors db_manager exactly after each call.
            TokenExpandInventoryCapacityList.Clear();
            List<db_TokenExpandInventory> tmps = db_manager.GetDataList();
            foreach (db_TokenExpandInventory tmp in tmps)
            {
                TokenExpandInventoryCapacity t = new TokenExpandInventoryCapacity();
                t.FillByDb(tmp);
                TokenExpandInventoryCapacityList.Add(t);
            }
        }
        public AutoGenerate.Data.TokenExpandInventoryCapacity GetPropertyByKeyName(int key)
        {
            // Gives the first entry with a matching ID, or the type's default if there is none.
            AutoGenerate.Data.TokenExpandInventoryCapacity result = TokenExpandInventoryCapacityList.Find( tmp => tmp.ID == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // The count is stored as a short, so the list must stay within 32767 entries to read
            // back correctly.
            RecordHelper.WriteShort(stream,(short)TokenExpandInventoryCapacityList.Count);
	        foreach (var data in TokenExpandInventoryCapacityList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    // A zero or negative count produces an empty list.
		    int count = (int)RecordHelper.ReadShort(stream);
            // A new list replaces the old one, so references to the previous list keep its
            // contents.
            TokenExpandInventoryCapacityList = new List<AutoGenerate.Data.TokenExpandInventoryCapacity>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.TokenExpandInventoryCapacity tmp = new AutoGenerate.Data.TokenExpandInventoryCapacity();
                tmp.DeSerialize(stream);
                TokenExpandInventoryCapacityList.Add(tmp);
            }
        }
    }
}
