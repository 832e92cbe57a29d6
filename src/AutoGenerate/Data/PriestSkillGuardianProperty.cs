/*
 * Holds one per-level row for this skill: Level, a HeroTitle enum and five ints. FillByDb copies
 * them from a db_skill_guardian record. Serialize and DeSerialize pass all seven values through a
 * MemoryStream as ints, in declaration order.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class PriestSkillGuardianProperty : PropertyBase
	{
        public System.Int32 Level;

        public AutoGenerate.Type.HeroTitle HeroTitle;

        public System.Int32 Number;

        public System.Int32 LastTime;

        public System.Int32 GuardianRadius;

        public System.Int32 RechargeTime;

        public System.Int32 BattlefieldCoolDown;

		public PriestSkillGuardianProperty() { }

		public void FillByDb(db_base data)
		{
			// The `as` cast returns null for any other row type, and the following access then
			// throws NullReferenceException.
			db_skill_guardian temp = data as db_skill_guardian;
			this.Level = temp.Level;
			this.HeroTitle = temp.HeroTitle;
			this.Number = temp.Number;
			this.LastTime = temp.LastTime;
			this.GuardianRadius = temp.GuardianRadius;
			this.RechargeTime = temp.RechargeTime;
			this.BattlefieldCoolDown = temp.BattlefieldCoolDown;
		}
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, this.Level);
            // HeroTitle is stored as its underlying int; renumbering the enum changes what stored
            // records mean.
            RecordHelper.WriteInt(stream, (int)this.HeroTitle);
            RecordHelper.WriteInt(stream, this.Number);
            // Every field here is an int, so a change in order would not fail at read time; it
            // would only put values into the wrong fields.
            RecordHelper.WriteInt(stream, this.LastTime);
            RecordHelper.WriteInt(stream, this.GuardianRadius);
            RecordHelper.WriteInt(stream, this.RechargeTime);
            RecordHelper.WriteInt(stream, this.BattlefieldCoolDown);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.Level = RecordHelper.ReadInt(stream);
            // The int is cast to HeroTitle without checking that it is a defined member.
            this.HeroTitle = (AutoGenerate.Type.HeroTitle)RecordHelper.ReadInt(stream);
            this.Number = RecordHelper.ReadInt(stream);
            this.LastTime = RecordHelper.ReadInt(stream);
            this.GuardianRadius = RecordHelper.ReadInt(stream);
            this.RechargeTime = RecordHelper.ReadInt(stream);
            this.BattlefieldCoolDown = RecordHelper.ReadInt(stream);
        }
	}
}
