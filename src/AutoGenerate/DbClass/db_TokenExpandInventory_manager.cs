/*
 * Collects TokenExpandInventory records as they are added and resolves a key to the first record
 * whose ID equals it. GetDataList exposes the same list for full scans.
 */
using System;
using System.Collections.Generic;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class TokenExpandInventory
/// </summary>
	public class  db_TokenExpandInventory_manager : db_manager_base
	{
		private readonly List<db_TokenExpandInventory> _db_TokenExpandInventoryList = new List<db_TokenExpandInventory> ();
        public db_TokenExpandInventory_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_TokenExpandInventoryList.Add(data as db_TokenExpandInventory);
		}
		
		public List<db_TokenExpandInventory> GetDataList()
		{
			return this._db_TokenExpandInventoryList;
		}
		
		public override db_base GeDbByKey (object key)
		{

			foreach(db_TokenExpandInventory data in this._db_TokenExpandInventoryList)
			{
				// The lookup is linear, so its cost grows with the table size, and a key that is
				// not a boxed int never matches.
				if(data.ID.Equals(key))
					return data;
			}
			return null;
	}
}
}
