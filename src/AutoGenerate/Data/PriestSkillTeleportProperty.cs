/*
 * Holds one per-level row for this skill: Level, a HeroTitle enum and four ints. FillByDb copies
 * them from a db_skill_teleport record. Serialize and DeSerialize move all six through a
 * MemoryStream as ints, in declaration order.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class PriestSkillTeleportProperty : PropertyBase
	{
        public System.Int32 Level;

        public AutoGenerate.Type.HeroTitle HeroTitle;

        public System.Int32 Number;

        public System.Int32 RechargeTime;

        public System.Int32 DeployRange;

        public System.Int32 BattlefieldCoolDown;

		public PriestSkillTeleportProperty() { }

		public void FillByDb(db_base data)
		{
			// Passing a row of another type leaves temp null, so the next line throws
			// NullReferenceException.
			db_skill_teleport temp = data as db_skill_teleport;
			this.Level = temp.Level;
			this.HeroTitle = temp.HeroTitle;
			this.Number = temp.Number;
			this.RechargeTime = temp.RechargeTime;
			this.DeployRange = temp.DeployRange;
			this.BattlefieldCoolDown = temp.BattlefieldCoolDown;
		}
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, this.Level);
            // The enum goes into the stream as an int and is cast back on reading.
            RecordHelper.WriteInt(stream, (int)this.HeroTitle);
            RecordHelper.WriteInt(stream, this.Number);
            // RechargeTime comes before DeployRange; both are ints, so a mismatch in order between
            // the two methods would swap them without any error.
            RecordHelper.WriteInt(stream, this.RechargeTime);
            RecordHelper.WriteInt(stream, this.DeployRange);
            RecordHelper.WriteInt(stream, this.BattlefieldCoolDown);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.Level = RecordHelper.ReadInt(stream);
            this.HeroTitle = (AutoGenerate.Type.HeroTitle)RecordHelper.ReadInt(stream);
            this.Number = RecordHelper.ReadInt(stream);
            this.RechargeTime = RecordHelper.ReadInt(stream);
            this.DeployRange = RecordHelper.ReadInt(stream);
            this.BattlefieldCoolDown = RecordHelper.ReadInt(stream);
        }
	}
}
