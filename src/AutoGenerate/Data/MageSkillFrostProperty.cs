/*
 * Carries one frost skill row, copied from a db_skill_frost record by FillByDb and written to or
 * read from a MemoryStream as seven ints in declaration order. Serialize and DeSerialize must stay
 * in step: adding, removing or reordering a field in one but not the other shifts every later
 * value.
 */
using System;
using System.IO;
using UnityEngine;
using AutoGenerate.DbClass;
using AutoGenerate.Type;

namespace AutoGenerate.Data
{
	[Serializable]
	public class MageSkillFrostProperty : PropertyBase
	{
		public int Level;

		public HeroTitle HeroTitle;

		public int Number;

		public int FrostTime;

		public int CastDistance;

		public int RechargeTime;

		public int BattlefieldCoolDown;

		public MageSkillFrostProperty()
		{
		}

		public void FillByDb(db_base data)
		{
			// A record of another type leaves temp null and the first copy below throws.
			db_skill_frost temp = data as db_skill_frost;
			this.Level = temp.Level;
			this.HeroTitle = temp.HeroTitle;
			this.Number = temp.Number;
			this.FrostTime = temp.FrostTime;
			this.CastDistance = temp.CastDistance;
			this.RechargeTime = temp.RechargeTime;
			this.BattlefieldCoolDown = temp.BattlefieldCoolDown;
		}
		public override void Serialize(System.IO.MemoryStream stream)
		{
			RecordHelper.WriteInt(stream, this.Level);	
			// HeroTitle goes out as its underlying int and DeSerialize casts it back, so an int
			// with no matching enum member still loads as that raw value.
			RecordHelper.WriteInt(stream, (int)this.HeroTitle);	
			RecordHelper.WriteInt(stream, this.Number);	
			RecordHelper.WriteInt(stream, this.FrostTime);	
			RecordHelper.WriteInt(stream, this.CastDistance);	
			RecordHelper.WriteInt(stream, this.RechargeTime);	
			RecordHelper.WriteInt(stream, this.BattlefieldCoolDown);	
		}

		public override void DeSerialize(System.IO.MemoryStream stream)
		{
			this.Level = RecordHelper.ReadInt(stream);
			this.HeroTitle = (HeroTitle)RecordHelper.ReadInt(stream);
			this.Number = RecordHelper.ReadInt(stream);
			this.FrostTime = RecordHelper.ReadInt(stream);
			this.CastDistance = RecordHelper.ReadInt(stream);
			this.RechargeTime = RecordHelper.ReadInt(stream);
			this.BattlefieldCoolDown = RecordHelper.ReadInt(stream);
		}
	}
}
