/*
 * Keeps TokenExchangeRMB records in the order added. GeDbByKey scans them for the first ID equal
 * to the key and returns null when none is found.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class TokenExchangeRMB
/// </summary>
	public class  db_TokenExchangeRMB_manager : db_manager_base
	{
		private readonly List<db_TokenExchangeRMB> _db_TokenExchangeRMBList = new List<db_TokenExchangeRMB> ();
        public db_TokenExchangeRMB_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_TokenExchangeRMBList.Add(data as db_TokenExchangeRMB);
		}
		
		public List<db_TokenExchangeRMB> GetDataList()
		{
			return this._db_TokenExchangeRMBList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_TokenExchangeRMB data in this._db_TokenExchangeRMBList)
			{
				// ID is an int, so the key must be a boxed int: 7 matches ID 7, but 7L does not.
				if(data.ID.Equals(key))
					return data;
			}
			return null;
	}
}
}
