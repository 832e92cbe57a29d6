/*
 * Holds one level of a tower's build and combat stats taken from a db_tower1 record and
 * round-trips them through a MemoryStream. FillByDb copies all thirteen fields. Serialize writes
 * them in declaration order, sending the TargetType and DamageType enums as Int32 values and
 * Radius and AttackPerSecond as floats, and DeSerialize reads the same int and float sequence
 * back. Because nothing in the stream marks field boundaries, adding or reordering a field needs
 * the same change in both methods.
 */
using System;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class Tower1Property : PropertyBase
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
		public Single Radius;
		public Int32 AoeLimit;
		public Int32 Exp;
		public Single AttackPerSecond;

		public void FillByDb(db_base data)
		{
			// The downcast gives null for any record other than db_tower1, and the Level copy then
			// throws.
			db_tower1 d = data as db_tower1;
			Level = d.Level;
			Hitpoints = d.Hitpoints;
			UpgradingCostGold = d.UpgradingCostGold;
			UpgradingTime = d.UpgradingTime;
			MainBuildingLv = d.MainBuildingLv;
			TargetType = d.TargetType;
			DamageType = d.DamageType;
			Dps = d.Dps;
			Range = d.Range;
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
			// Radius is the first float in the sequence. The int and float calls here must line up
			// with DeSerialize for AoeLimit, Exp and AttackPerSecond to read back correctly.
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
			// Both enum casts accept any stored integer, including values outside the defined
			// members.
			TargetType = (TargetType)RecordHelper.ReadInt(stream);
			DamageType = (DamageType)RecordHelper.ReadInt(stream);
			Dps = RecordHelper.ReadInt(stream);
			Range = RecordHelper.ReadInt(stream);
			Radius = RecordHelper.ReadFloat(stream);
			AoeLimit = RecordHelper.ReadInt(stream);
			Exp = RecordHelper.ReadInt(stream);
			AttackPerSecond = RecordHelper.ReadFloat(stream);
		}
	}
}
