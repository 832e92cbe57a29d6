/*
 * Carries one blizzard skill row per level and title. FillByDb fills it from a db_skill_blizzard
 * record, and Serialize and DeSerialize move it to and from a MemoryStream. The two stream methods
 * must list the ten fields in the same order and with the same read and write type, because
 * nothing in the record marks where a field starts. TimeInterval is the only float among them.
 */
using System;
using System.IO;
using UnityEngine;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class MageSkillBlizzardProperty : PropertyBase
	{
		public int Level;

		public HeroTitle HeroTitle;

		public int Number;

		public int DamagePerWave;

		public int CastDistance;

		public int AttackRadius;

		public int RechargeTime;

		public int WaveNumber;

		public float TimeInterval;

		public int BattlefieldCoolDown;

		public MageSkillBlizzardProperty()
		{
		}

		public void FillByDb(db_base data)
		{
			// A record of any other type makes temp null, so the first field copy throws a
			// NullReferenceException.
			db_skill_blizzard temp = data as db_skill_blizzard;
			this.Level = temp.Level;
			this.HeroTitle = temp.HeroTitle;
			this.Number = temp.Number;
			this.DamagePerWave = temp.DamagePerWave;
			this.CastDistance = temp.CastDistance;
			this.AttackRadius = temp.AttackRadius;
			this.RechargeTime = temp.RechargeTime;
			this.WaveNumber = temp.WaveNumber;
			this.TimeInterval = temp.TimeInterval;
			this.BattlefieldCoolDown = temp.BattlefieldCoolDown;
		}
		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, this.Level);	
			// The HeroTitle enum is stored as its int value and cast back on read, so renumbering
			// the enum changes what stored records decode to.
			RecordHelper.WriteInt(stream, (int)this.HeroTitle);	
			RecordHelper.WriteInt(stream, this.Number);	
			RecordHelper.WriteInt(stream, this.DamagePerWave);	
			RecordHelper.WriteInt(stream, this.CastDistance);	
			RecordHelper.WriteInt(stream, this.AttackRadius);	
			RecordHelper.WriteInt(stream, this.RechargeTime);	
			RecordHelper.WriteInt(stream, this.WaveNumber);	
			RecordHelper.WriteFloat(stream, this.TimeInterval);	
			RecordHelper.WriteInt(stream, this.BattlefieldCoolDown);	
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			this.Level = RecordHelper.ReadInt(stream);
			this.HeroTitle = (HeroTitle)RecordHelper.ReadInt(stream);
			this.Number = RecordHelper.ReadInt(stream);
			this.DamagePerWave = RecordHelper.ReadInt(stream);
			this.CastDistance = RecordHelper.ReadInt(stream);
			this.AttackRadius = RecordHelper.ReadInt(stream);
			this.RechargeTime = RecordHelper.ReadInt(stream);
			this.WaveNumber = RecordHelper.ReadInt(stream);
			this.TimeInterval = RecordHelper.ReadFloat(stream);
			this.BattlefieldCoolDown = RecordHelper.ReadInt(stream);
		}
	}
}
