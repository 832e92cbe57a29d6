/*
 * Holds the TokenExchangeRulesProperty table built from db_TokenExchange rows, looked up by an
 * exchange type value rather than a number. FillDbData feeds db_manager, and WriteProperties
 * converts the manager's rows into the list. Serialize and DeSerialize write or restore that list
 * as a short count followed by the entries.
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
    public class TokenExchangeRulesPropertyData : DataBase
    {
        public db_TokenExchange_manager db_manager = new db_TokenExchange_manager();
        public List<AutoGenerate.Data.TokenExchangeRulesProperty> TokenExchangeRulesPropertyList = new List<AutoGenerate.Data.TokenExchangeRulesProperty>();
        public TokenExchangeRulesPropertyData()
        {
        }

        public TokenExchangeRulesPropertyData(DataManager manager) : base(manager)
        {
        }

        public override void FillDbData(List<db_base> dbs)
        {
            // Every element of dbs must be a db_TokenExchange, since the foreach casts each one.
            foreach (db_TokenExchange tmp in dbs)
            {
                db_manager.AddDbData(tmp);
            }
        }
        public override void WriteProperties()
        {
            // Without this Clear, a second call would add every converted row again.
            TokenExchangeRulesPropertyList.Clear();
            List<db_TokenExchange> tmps = db_manager.GetDataList();
            foreach (db_TokenExchange tmp in tmps)
            {
                TokenExchangeRulesProperty t = new TokenExchangeRulesProperty();
                t.FillByDb(tmp);
                TokenExchangeRulesPropertyList.Add(t);
            }
        }
        public AutoGenerate.Data.TokenExchangeRulesProperty GetPropertyByKeyName(AutoGenerate.Type.TokenExchangeType key)
        {
            // Compares key with each entry's TokenExchangeType and returns the first match, or the
            // type's default if none matches; duplicate types hide later entries.
            AutoGenerate.Data.TokenExchangeRulesProperty result = TokenExchangeRulesPropertyList.Find( tmp => tmp.TokenExchangeType == key);
            return result;
        }

        public override void Serialize(MemoryStream stream)
        {
   
            // Lists longer than 32767 entries cannot be described by this short count.
            RecordHelper.WriteShort(stream,(short)TokenExchangeRulesPropertyList.Count);
	        foreach (var data in TokenExchangeRulesPropertyList){
		        data.Serialize(stream);
	        }
        }

        public override void DeSerialize(MemoryStream stream)
        {
           
		    // The loop reads exactly count entries, so each entry must consume the same bytes it
		    // wrote in Serialize, or later entries read from the wrong position.
		    int count = (int)RecordHelper.ReadShort(stream);
            TokenExchangeRulesPropertyList = new List<AutoGenerate.Data.TokenExchangeRulesProperty>();
            for (int i = 0; i < count; ++i)
            {
                AutoGenerate.Data.TokenExchangeRulesProperty tmp = new AutoGenerate.Data.TokenExchangeRulesProperty();
                tmp.DeSerialize(stream);
                TokenExchangeRulesPropertyList.Add(tmp);
            }
        }
    }
}
