/*
 * Holds one level of build and combat stats copied from a db_tower3 record and round-trips it
 * through a MemoryStream. The stream layout uses the same field order and types as Tower2Property:
 * ints, with the two enums as Int32 values, and floats for Radius and AttackPerSecond. Serialize
 * and DeSerialize walk the fourteen fields in lockstep, so a field added to one must be added at
 * the same position in the other.
 */
using System;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class Tower3Property : PropertyBase
	{
		public Int32 Level;
		public Int32 Hitpoints;
		public Int32 UpgradingCostGold;
		public Int32 UpgradingTime;
		public Int32 MainBuildingLv;
		public TargetType TargetType;
		public DamageType DamageType;
		public Int32 Dps;
		public Int32 Range;
		public Int32 Rate;
		public Single Radius;
		public Int32 AoeLimit;
		public Int32 Exp;
		public Single AttackPerSecond;

		public void FillByDb(db_base data)
		{
			// Passing anything but a db_tower3 makes d null, and the first copy throws.
			db_tower3 d = data as db_tower3;
			Level = d.Level;
			Hitpoints = d.Hitpoints;
			UpgradingCostGold = d.UpgradingCostGold;
			UpgradingTime = d.UpgradingTime;
			MainBuildingLv = d.MainBuildingLv;
			TargetType = d.TargetType;
			DamageType = d.DamageType;
			Dps = d.Dps;
			Range = d.Range;
			Rate = d.Rate;
			Radius = d.Radius;
			AoeLimit = d.AoeLimit;
			Exp = d.Exp;
			AttackPerSecond = d.AttackPerSecond;
		}

		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, Level);
			RecordHelper.WriteInt(stream, Hitpoints);
			RecordHelper.WriteInt(stream, UpgradingCostGold);
			RecordHelper.WriteInt(stream, UpgradingTime);
			RecordHelper.WriteInt(stream, MainBuildingLv);
			RecordHelper.WriteInt(stream, (Int32)TargetType);
			RecordHelper.WriteInt(stream, (Int32)DamageType);
			RecordHelper.WriteInt(stream, Dps);
			RecordHelper.WriteInt(stream, Range);
			RecordHelper.WriteInt(stream, Rate);
			// Radius is written as a float between the integer Rate and AoeLimit. DeSerialize must
			// call ReadFloat at this same position.
			RecordHelper.WriteFloat(stream, Radius);
			RecordHelper.WriteInt(stream, AoeLimit);
			RecordHelper.WriteInt(stream, Exp);
			RecordHelper.WriteFloat(stream, AttackPerSecond);
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			Level = RecordHelper.ReadInt(stream);
			Hitpoints = RecordHelper.ReadInt(stream);
			UpgradingCostGold = RecordHelper.ReadInt(stream);
			UpgradingTime = RecordHelper.ReadInt(stream);
			MainBuildingLv = RecordHelper.ReadInt(stream);
			// Stored integers are cast back to the enums without checking them against the defined
			// members.
			TargetType = (TargetType)RecordHelper.ReadInt(stream);
			DamageType = (DamageType)RecordHelper.ReadInt(stream);
			Dps = RecordHelper.ReadInt(stream);
			Range = RecordHelper.ReadInt(stream);
			Rate = RecordHelper.ReadInt(stream);
			Radius = RecordHelper.ReadFloat(stream);
			AoeLimit = RecordHelper.ReadInt(stream);
			Exp = RecordHelper.ReadInt(stream);
			AttackPerSecond = RecordHelper.ReadFloat(stream);
		}
	}
}
