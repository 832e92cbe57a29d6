/*
 * Stores one level of a hero skill's tuning values taken from a db_skill_command record. It
 * serializes them to a MemoryStream as six ints and one float in declaration order, with the
 * HeroTitle enum sent as its Int32 value. DeSerialize mirrors Serialize field by field, so
 * reordering either method alone corrupts every value after the change.
 */
using System;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class SwordmanSkillCommandProperty : PropertyBase
	{
		public Int32 Level;
		public HeroTitle HeroTitle;
		public Int32 Number;
		public Int32 CastDistance;
		public Single AddTroopHP;
		public Int32 RechargeTime;
		public Int32 BattlefieldCoolDown;

		public void FillByDb(db_base data)
		{
			// If data is not a db_skill_command, d is null and the next line throws.
			db_skill_command d = data as db_skill_command;
			Level = d.Level;
			HeroTitle = d.HeroTitle;
			Number = d.Number;
			CastDistance = d.CastDistance;
			AddTroopHP = d.AddTroopHP;
			RechargeTime = d.RechargeTime;
			BattlefieldCoolDown = d.BattlefieldCoolDown;
		}

		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, Level);
			// The enum is stored as its underlying integer. On reading, the cast back accepts any
			// integer, including one that matches no HeroTitle member.
			RecordHelper.WriteInt(stream, (Int32)HeroTitle);
			RecordHelper.WriteInt(stream, Number);
			RecordHelper.WriteInt(stream, CastDistance);
			RecordHelper.WriteFloat(stream, AddTroopHP);
			RecordHelper.WriteInt(stream, RechargeTime);
			RecordHelper.WriteInt(stream, BattlefieldCoolDown);
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			Level = RecordHelper.ReadInt(stream);
			HeroTitle = (HeroTitle)RecordHelper.ReadInt(stream);
			Number = RecordHelper.ReadInt(stream);
			CastDistance = RecordHelper.ReadInt(stream);
			AddTroopHP = RecordHelper.ReadFloat(stream);
			RechargeTime = RecordHelper.ReadInt(stream);
			BattlefieldCoolDown = RecordHelper.ReadInt(stream);
		}
	}
}
