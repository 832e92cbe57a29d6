/*
 * Carries one main building row per level: capacities, hit points, upgrade cost and time,
 * experience, a list of building dependences and a limit for each of the other building types.
 * FillByDb copies every field from a db_mainbuilding record, and Serialize and DeSerialize move
 * the same fields through a MemoryStream in declaration order. Every field is an int except
 * BuildingDependence. That field is a variable-length string array written as a short count
 * followed by its strings, so the two stream methods must agree on both the field order and this
 * count prefix.
 */
using System;
using System.IO;
using UnityEngine;
using AutoGenerate.DbClass;

namespace AutoGenerate.Data
{
	[Serializable]
	public class MainBuildingProperty : PropertyBase
	{
		public int Level;

		public int GoldCapacity;

		public int ManaCapacity;

		public int Hitpoints;

		public int UpgradingCostGold;

		/// <summary>
		/// Serialize reads this array's Length directly, so a null array throws there.
		/// </summary>
		public string[] BuildingDependence;

		public int UpgradingTime;

		public int Exp;

		public int ResearchCenterLimit;

		public int AllianceCenterLimit;

		public int GoldMineLimit;

		public int ManaSourceLimit;

		public int GoldStorageLimit;

		public int ManaStorageLimit;

		public int BarracksLimit;

		public int CampLimit;

		public int ShrineLimit;

		public int WallLimit;

		public int Tower1Limit;

		public int Tower2Limit;

		public int Tower3Limit;

		public int Tower4Limit;

		public int Tower5Limit;

		public int Tower6Limit;

		public int Tower7Limit;

		public int TrapLimit;

		public int HeavyTrapLimit;

		public int WorkerShackLimit;

		public int LuckyHouseLimit;

		public MainBuildingProperty()
		{
		}

		public void FillByDb(db_base data)
		{
			// A record of another type leaves temp null and the first copy below throws.
			db_mainbuilding temp = data as db_mainbuilding;
			this.Level = temp.Level;
			this.GoldCapacity = temp.GoldCapacity;
			this.ManaCapacity = temp.ManaCapacity;
			this.Hitpoints = temp.Hitpoints;
			this.UpgradingCostGold = temp.UpgradingCostGold;
			// The array reference the record returns is assigned as is; nothing here clones it.
			this.BuildingDependence = temp.BuildingDependence;
			this.UpgradingTime = temp.UpgradingTime;
			this.Exp = temp.Exp;
			this.ResearchCenterLimit = temp.ResearchCenterLimit;
			this.AllianceCenterLimit = temp.AllianceCenterLimit;
			this.GoldMineLimit = temp.GoldMineLimit;
			this.ManaSourceLimit = temp.ManaSourceLimit;
			this.GoldStorageLimit = temp.GoldStorageLimit;
			this.ManaStorageLimit = temp.ManaStorageLimit;
			this.BarracksLimit = temp.BarracksLimit;
			this.CampLimit = temp.CampLimit;
			this.ShrineLimit = temp.ShrineLimit;
			this.WallLimit = temp.WallLimit;
			this.Tower1Limit = temp.Tower1Limit;
			this.Tower2Limit = temp.Tower2Limit;
			this.Tower3Limit = temp.Tower3Limit;
			this.Tower4Limit = temp.Tower4Limit;
			this.Tower5Limit = temp.Tower5Limit;
			this.Tower6Limit = temp.Tower6Limit;
			this.Tower7Limit = temp.Tower7Limit;
			this.TrapLimit = temp.TrapLimit;
			this.HeavyTrapLimit = temp.HeavyTrapLimit;
			this.WorkerShackLimit = temp.WorkerShackLimit;
			this.LuckyHouseLimit = temp.LuckyHouseLimit;
		}
		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, this.Level);	
			RecordHelper.WriteInt(stream, this.GoldCapacity);	
			RecordHelper.WriteInt(stream, this.ManaCapacity);	
			RecordHelper.WriteInt(stream, this.Hitpoints);	
			RecordHelper.WriteInt(stream, this.UpgradingCostGold);	
			// The count prefix lets DeSerialize size its array. The cast to short keeps only the
			// low 16 bits, so a length of 40000, for example, would be written as -25536.
			RecordHelper.WriteShort(stream, (short)this.BuildingDependence.Length);
			// Each string follows the count in array order; for ["a", "b"] the stream gets the
			// count 2, then "a", then "b".
			foreach(string value in this.BuildingDependence)
			{
				RecordHelper.WriteString(stream, value);
			}
			// The remaining 23 ints follow the strings, so where they sit in the stream depends on
			// the strings written before them.
			RecordHelper.WriteInt(stream, this.UpgradingTime);	
			RecordHelper.WriteInt(stream, this.Exp);	
			RecordHelper.WriteInt(stream, this.ResearchCenterLimit);	
			RecordHelper.WriteInt(stream, this.AllianceCenterLimit);	
			RecordHelper.WriteInt(stream, this.GoldMineLimit);	
			RecordHelper.WriteInt(stream, this.ManaSourceLimit);	
			RecordHelper.WriteInt(stream, this.GoldStorageLimit);	
			RecordHelper.WriteInt(stream, this.ManaStorageLimit);	
			RecordHelper.WriteInt(stream, this.BarracksLimit);	
			RecordHelper.WriteInt(stream, this.CampLimit);	
			RecordHelper.WriteInt(stream, this.ShrineLimit);	
			RecordHelper.WriteInt(stream, this.WallLimit);	
			RecordHelper.WriteInt(stream, this.Tower1Limit);	
			RecordHelper.WriteInt(stream, this.Tower2Limit);	
			RecordHelper.WriteInt(stream, this.Tower3Limit);	
			RecordHelper.WriteInt(stream, this.Tower4Limit);	
			RecordHelper.WriteInt(stream, this.Tower5Limit);	
			RecordHelper.WriteInt(stream, this.Tower6Limit);	
			RecordHelper.WriteInt(stream, this.Tower7Limit);	
			RecordHelper.WriteInt(stream, this.TrapLimit);	
			RecordHelper.WriteInt(stream, this.HeavyTrapLimit);	
			RecordHelper.WriteInt(stream, this.WorkerShackLimit);	
			RecordHelper.WriteInt(stream, this.LuckyHouseLimit);	
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			this.Level = RecordHelper.ReadInt(stream);
			this.GoldCapacity = RecordHelper.ReadInt(stream);
			this.ManaCapacity = RecordHelper.ReadInt(stream);
			this.Hitpoints = RecordHelper.ReadInt(stream);
			this.UpgradingCostGold = RecordHelper.ReadInt(stream);
			// Reads the short count back. With a count of 0 the loop below does not run and
			// BuildingDependence becomes an empty array, not null, so a later Serialize still
			// works.
			int BuildingDependenceLength = RecordHelper.ReadShort(stream);
			this.BuildingDependence = new string[BuildingDependenceLength] ;
			// Strings are read back in the order they were written, filling index 0 up to count
			// minus one.
			for(int i = 0; i < BuildingDependenceLength; i++)
			{
				this.BuildingDependence[i] = RecordHelper.ReadString(stream);
			}
			// From here the reads mirror Serialize's trailing ints one for one. Adding a limit
			// field means adding it at the same place in FillByDb, Serialize and here.
			this.UpgradingTime = RecordHelper.ReadInt(stream);
			this.Exp = RecordHelper.ReadInt(stream);
			this.ResearchCenterLimit = RecordHelper.ReadInt(stream);
			this.AllianceCenterLimit = RecordHelper.ReadInt(stream);
			this.GoldMineLimit = RecordHelper.ReadInt(stream);
			this.ManaSourceLimit = RecordHelper.ReadInt(stream);
			this.GoldStorageLimit = RecordHelper.ReadInt(stream);
			this.ManaStorageLimit = RecordHelper.ReadInt(stream);
			this.BarracksLimit = RecordHelper.ReadInt(stream);
			this.CampLimit = RecordHelper.ReadInt(stream);
			this.ShrineLimit = RecordHelper.ReadInt(stream);
			this.WallLimit = RecordHelper.ReadInt(stream);
			this.Tower1Limit = RecordHelper.ReadInt(stream);
			this.Tower2Limit = RecordHelper.ReadInt(stream);
			this.Tower3Limit = RecordHelper.ReadInt(stream);
			this.Tower4Limit = RecordHelper.ReadInt(stream);
			this.Tower5Limit = RecordHelper.ReadInt(stream);
			this.Tower6Limit = RecordHelper.ReadInt(stream);
			this.Tower7Limit = RecordHelper.ReadInt(stream);
			this.TrapLimit = RecordHelper.ReadInt(stream);
			this.HeavyTrapLimit = RecordHelper.ReadInt(stream);
			this.WorkerShackLimit = RecordHelper.ReadInt(stream);
			this.LuckyHouseLimit = RecordHelper.ReadInt(stream);
		}
	}
}
