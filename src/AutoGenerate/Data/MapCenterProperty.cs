/*
 * Carries one map center row per level: hit points, upgrade cost and time, a main building level
 * and experience. FillByDb fills it from a db_map_center record, and it is stored as six ints in
 * declaration order.
 */
using System;
using System.IO;
using UnityEngine;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
	[Serializable]
	public class MapCenterProperty : PropertyBase
	{
		public int Level;

		public int Hitpoints;

		public int UpgradingCostGold;

		public int UpgradingTime;

		public int MainBuildingLv;

		public int Exp;

		public MapCenterProperty()
		{
		}

		public void FillByDb(db_base data)
		{
			// Another record type leaves temp null and the first copy throws.
			db_map_center temp = data as db_map_center;
			this.Level = temp.Level;
			this.Hitpoints = temp.Hitpoints;
			this.UpgradingCostGold = temp.UpgradingCostGold;
			this.UpgradingTime = temp.UpgradingTime;
			this.MainBuildingLv = temp.MainBuildingLv;
			this.Exp = temp.Exp;
		}
		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, this.Level);	
			RecordHelper.WriteInt(stream, this.Hitpoints);	
			RecordHelper.WriteInt(stream, this.UpgradingCostGold);	
			RecordHelper.WriteInt(stream, this.UpgradingTime);	
			RecordHelper.WriteInt(stream, this.MainBuildingLv);	
			RecordHelper.WriteInt(stream, this.Exp);	
		}

		/// <summary>
		/// Reads must match Serialize one to one; inserting a field in only one of the two methods
		/// shifts every value after it.
		/// </summary>
		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			this.Level = RecordHelper.ReadInt(stream);
			this.Hitpoints = RecordHelper.ReadInt(stream);
			this.UpgradingCostGold = RecordHelper.ReadInt(stream);
			this.UpgradingTime = RecordHelper.ReadInt(stream);
			this.MainBuildingLv = RecordHelper.ReadInt(stream);
			this.Exp = RecordHelper.ReadInt(stream);
		}
	}
}
