/*
 * Holds one level of damage, reach, width, speed and timing values from a db_skill_energywave
 * record and converts it to and from a MemoryStream. All nine fields are written as integers, with
 * HeroTitle sent as its Int32 value. DeSerialize must read them in the exact order Serialize wrote
 * them, since nothing in the stream labels a field.
 */
using System;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class SwordmanSkillEnergyWaveProperty : PropertyBase
	{
		public Int32 Level;
		public HeroTitle HeroTitle;
		public Int32 Number;
		public Int32 Damage;
		public Int32 AttackDistance;
		public Int32 Width;
		public Int32 WaveSpeed;
		public Int32 RechargeTime;
		public Int32 BattlefieldCoolDown;

		public void FillByDb(db_base data)
		{
			// The as cast yields null for any other db_base subtype, which makes the Level copy
			// throw.
			db_skill_energywave d = data as db_skill_energywave;
			Level = d.Level;
			HeroTitle = d.HeroTitle;
			Number = d.Number;
			Damage = d.Damage;
			AttackDistance = d.AttackDistance;
			Width = d.Width;
			WaveSpeed = d.WaveSpeed;
			RechargeTime = d.RechargeTime;
			BattlefieldCoolDown = d.BattlefieldCoolDown;
		}

		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, Level);
			RecordHelper.WriteInt(stream, (Int32)HeroTitle);
			RecordHelper.WriteInt(stream, Number);
			RecordHelper.WriteInt(stream, Damage);
			RecordHelper.WriteInt(stream, AttackDistance);
			RecordHelper.WriteInt(stream, Width);
			RecordHelper.WriteInt(stream, WaveSpeed);
			RecordHelper.WriteInt(stream, RechargeTime);
			RecordHelper.WriteInt(stream, BattlefieldCoolDown);
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			Level = RecordHelper.ReadInt(stream);
			// Cast straight from the stored integer. No check confirms that the value names a
			// defined HeroTitle.
			HeroTitle = (HeroTitle)RecordHelper.ReadInt(stream);
			Number = RecordHelper.ReadInt(stream);
			Damage = RecordHelper.ReadInt(stream);
			AttackDistance = RecordHelper.ReadInt(stream);
			Width = RecordHelper.ReadInt(stream);
			WaveSpeed = RecordHelper.ReadInt(stream);
			RechargeTime = RecordHelper.ReadInt(stream);
			BattlefieldCoolDown = RecordHelper.ReadInt(stream);
		}
	}
}
