/*
 * Builds TokenExchangeRMBSettings entries from db_TokenExchangeRMB rows and saves or loads them as
 * a count followed by each entry's own bytes. Rows collect in db_manager through FillDbData, and
 * WriteProperties replaces the list contents from them. The ID lookup, Serialize and DeSerialize
 * read or replace only that list, never db_manager.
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
    public class TokenExchangeRMBSettingsData : DataBase
    {
        public db_TokenExchangeRMB_manager db_manager = new db_TokenExchangeRMB_manager();
        public List<AutoGenerate.Data.TokenExchangeRMBSettings> TokenExchangeRMBSettingsList = new List<AutoGenerate.Data.TokenExchangeRMBSettings>();
        public TokenExchangeRMBSettingsData()
        {
        }

        public TokenExchangeRMBSettingsData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // Each element is cast to db_TokenExchangeRMB, so a row of any other type makes the
            // loop throw.
            foreach (db_TokenExchangeRMB tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            TokenExchangeRMBSettingsList.Clear();
            // List order follows GetDataList, and Serialize later writes entries in that same
            // order.
            List<db_TokenExchangeRMB> tmps = db_manager.GetDataList();
            foreach (db_TokenExchangeRMB tmp in tmps)
            {
                TokenExchangeRMBSettings t = new TokenExchangeRMBSettings();
                t.FillByDb(tmp);
                TokenExchangeRMBSettingsList.Add(t);
            }
        }
        public AutoGenerate.Data.TokenExchangeRMBSettings GetPropertyByKeyName(int key)
        {
            // Matches on ID; if two entries share an ID, only the earlier one is ever returned.
            AutoGenerate.Data.TokenExchangeRMBSettings result = TokenExchangeRMBSettingsList.Find( tmp => tmp.ID == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // Example: three entries write the short 3, then the bytes of entries one, two and
            // three in list order.
            RecordHelper.WriteShort(stream,(short)TokenExchangeRMBSettingsList.Count);
	        foreach (var data in TokenExchangeRMBSettingsList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    int count = (int)RecordHelper.ReadShort(stream);
            // Assigning a new list rather than clearing it means code holding the old list still
            // sees the old entries.
            TokenExchangeRMBSettingsList = new List<AutoGenerate.Data.TokenExchangeRMBSettings>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.TokenExchangeRMBSettings tmp = new AutoGenerate.Data.TokenExchangeRMBSettings();
                tmp.DeSerialize(stream);
                TokenExchangeRMBSettingsList.Add(tmp);
            }
        }
    }
}
