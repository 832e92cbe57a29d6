/*
 * Holds one level's stats copied from a db_spell_cast record and moves them to and from a
 * MemoryStream as seven integers. FillByDb copies every field from the database object. Serialize
 * writes the fields through RecordHelper in declaration order, and DeSerialize reads them back in
 * that same order, so the two methods must change together.
 */
using System;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class SpellCastProperty : PropertyBase
	{
		public Int32 Level;
		public Int32 Hitpoints;
		public Int32 UpgradingCostGold;
		public Int32 UpgradingTime;
		public Int32 SpellCapacity;
		public Int32 MainBuildingLv;
		public Int32 Exp;

		/// <summary>
		/// The base type is downcast with as. Any other db_base subtype leaves d null, so the first
		/// field read below throws NullReferenceException.
		/// </summary>
		public void FillByDb(db_base data)
		{
			db_spell_cast d = data as db_spell_cast;
			Level = d.Level;
			Hitpoints = d.Hitpoints;
			UpgradingCostGold = d.UpgradingCostGold;
			UpgradingTime = d.UpgradingTime;
			SpellCapacity = d.SpellCapacity;
			MainBuildingLv = d.MainBuildingLv;
			Exp = d.Exp;
		}

		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, Level);
			RecordHelper.WriteInt(stream, Hitpoints);
			RecordHelper.WriteInt(stream, UpgradingCostGold);
			RecordHelper.WriteInt(stream, UpgradingTime);
			RecordHelper.WriteInt(stream, SpellCapacity);
			RecordHelper.WriteInt(stream, MainBuildingLv);
			RecordHelper.WriteInt(stream, Exp);
		}

		/// <summary>
		/// Values are read by position alone, with no tags or count. A stream written with a
		/// different field order would fill these fields with shifted values.
		/// </summary>
		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			Level = RecordHelper.ReadInt(stream);
			Hitpoints = RecordHelper.ReadInt(stream);
			UpgradingCostGold = RecordHelper.ReadInt(stream);
			UpgradingTime = RecordHelper.ReadInt(stream);
			SpellCapacity = RecordHelper.ReadInt(stream);
			MainBuildingLv = RecordHelper.ReadInt(stream);
			Exp = RecordHelper.ReadInt(stream);
		}
	}
}
