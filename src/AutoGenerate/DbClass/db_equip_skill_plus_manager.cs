/*
 * Stores equip_skill_plus records and offers two lookups: GeDbByKey returns the first record whose
 * int ID equals the key, and GeDbByForeignKey returns every record that carries a given EquipName.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AutoGenerate.DbClass
{
/// <summary>
/// Du lieu Db cua class equip_skill_plus
/// </summary>
	public class  db_equip_skill_plus_manager : db_manager_base
	{
		private readonly List<db_equip_skill_plus> _db_equip_skill_plusList = new List<db_equip_skill_plus> ();
        public db_equip_skill_plus_manager()
		{
		}
		
		public override void AddDbData (db_base data)
		{
			this._db_equip_skill_plusList.Add(data as db_equip_skill_plus);
		}
		
		public List<db_equip_skill_plus> GetDataList()
		{
			return this._db_equip_skill_plusList;
		}
		
		public override db_base[] GeDbByForeignKey (object key)
		{

			List<db_base> tempList = new List<db_base>();
			foreach(db_equip_skill_plus data in this._db_equip_skill_plusList)
			{
				// The as cast yields null unless the key is a boxed EquipName, and comparing with
				// null is false, so any other key gives an empty array.
				if(data.EquipName == (key as AutoGenerate.Type.EquipName?))
					tempList.Add(data);
			}

			// Matches keep insertion order, and each call builds a new array.
			return tempList.ToArray();
		}


		public override db_base GeDbByKey (object key)
		{

			foreach(db_equip_skill_plus data in this._db_equip_skill_plusList)
			{
				if(data.ID.Equals(key))
					return data;
			}
			return null;
	}
}
}
