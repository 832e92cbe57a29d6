/*
 * Carries one mana storage row per level, copied from a db_mana_storage record by FillByDb.
 * Serialize and DeSerialize write and read its seven int fields through a MemoryStream in
 * declaration order, and the two lists must stay identical.
 */
using System;
using System.IO;
using UnityEngine;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
	[Serializable]
	public class ManaStorageProperty : PropertyBase
	{
		public int Level;

		public int Hitpoints;

		public int UpgradingCostGold;

		public int UpgradingTime;

		public int ManaCapacity;

		public int MainBuildingLv;

		public int Exp;

		public ManaStorageProperty()
		{
		}

		public void FillByDb(db_base data)
		{
			// A record of another type leaves temp null and the following copy throws.
			db_mana_storage temp = data as db_mana_storage;
			this.Level = temp.Level;
			this.Hitpoints = temp.Hitpoints;
			this.UpgradingCostGold = temp.UpgradingCostGold;
			this.UpgradingTime = temp.UpgradingTime;
			this.ManaCapacity = temp.ManaCapacity;
			this.MainBuildingLv = temp.MainBuildingLv;
			this.Exp = temp.Exp;
		}
		/// <summary>
		/// This is the mana source layout minus ResourcePerHour, so the two records are not
		/// interchangeable: reading one with the other's DeSerialize misaligns every field after
		/// UpgradingTime.
		/// </summary>
		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, this.Level);	
			RecordHelper.WriteInt(stream, this.Hitpoints);	
			RecordHelper.WriteInt(stream, this.UpgradingCostGold);	
			RecordHelper.WriteInt(stream, this.UpgradingTime);	
			RecordHelper.WriteInt(stream, this.ManaCapacity);	
			RecordHelper.WriteInt(stream, this.MainBuildingLv);	
			RecordHelper.WriteInt(stream, this.Exp);	
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			this.Level = RecordHelper.ReadInt(stream);
			this.Hitpoints = RecordHelper.ReadInt(stream);
			this.UpgradingCostGold = RecordHelper.ReadInt(stream);
			this.UpgradingTime = RecordHelper.ReadInt(stream);
			this.ManaCapacity = RecordHelper.ReadInt(stream);
			this.MainBuildingLv = RecordHelper.ReadInt(stream);
			this.Exp = RecordHelper.ReadInt(stream);
		}
	}
}
