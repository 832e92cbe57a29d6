/*
 * Carries one mana source row per level: hit points, upgrade cost and time, hourly output, mana
 * capacity, a main building level and experience. FillByDb copies them from a db_mana_source
 * record, and the two stream methods write and read all eight as ints in declaration order.
 */
using System;
using System.IO;
using UnityEngine;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
	[Serializable]
	public class ManaSourceProperty : PropertyBase
	{
		public int Level;

		public int Hitpoints;

		public int UpgradingCostGold;

		public int UpgradingTime;

		public int ResourcePerHour;

		public int ManaCapacity;

		public int MainBuildingLv;

		public int Exp;

		public ManaSourceProperty()
		{
		}

		public void FillByDb(db_base data)
		{
			// Any other record type leaves temp null, so the first copy throws.
			db_mana_source temp = data as db_mana_source;
			this.Level = temp.Level;
			this.Hitpoints = temp.Hitpoints;
			this.UpgradingCostGold = temp.UpgradingCostGold;
			this.UpgradingTime = temp.UpgradingTime;
			this.ResourcePerHour = temp.ResourcePerHour;
			this.ManaCapacity = temp.ManaCapacity;
			this.MainBuildingLv = temp.MainBuildingLv;
			this.Exp = temp.Exp;
		}
		/// <summary>
		/// The order here is the record layout. DeSerialize must read the same eight ints in the
		/// same sequence, or every later field shifts by one slot.
		/// </summary>
		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, this.Level);	
			RecordHelper.WriteInt(stream, this.Hitpoints);	
			RecordHelper.WriteInt(stream, this.UpgradingCostGold);	
			RecordHelper.WriteInt(stream, this.UpgradingTime);	
			RecordHelper.WriteInt(stream, this.ResourcePerHour);	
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
			this.ResourcePerHour = RecordHelper.ReadInt(stream);
			this.ManaCapacity = RecordHelper.ReadInt(stream);
			this.MainBuildingLv = RecordHelper.ReadInt(stream);
			this.Exp = RecordHelper.ReadInt(stream);
		}
	}
}
