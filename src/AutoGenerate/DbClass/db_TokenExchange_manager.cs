/*
 * Holds TokenExchange records and looks one up by its TokenExchangeType, returning the first
 * matching record in insertion order, or null.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class TokenExchange
/// </summary>
	public class  db_TokenExchange_manager : db_manager_base
	{
		private readonly List<db_TokenExchange> _db_TokenExchangeList = new List<db_TokenExchange> ();
        public db_TokenExchange_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_TokenExchangeList.Add(data as db_TokenExchange);
		}
		
		public List<db_TokenExchange> GetDataList()
		{
			return this._db_TokenExchangeList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_TokenExchange data in this._db_TokenExchangeList)
			{
				// An enum's Equals needs the key to be that same enum type, so a plain int with
				// the same underlying value does not match.
				if(data.TokenExchangeType.Equals(key))
					return data;
			}
			return null;
	}
}
}
