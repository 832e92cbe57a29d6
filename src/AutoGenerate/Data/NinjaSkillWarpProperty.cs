/*
 * Holds one per-level row for this skill: Level, a HeroTitle enum and four ints. FillByDb copies
 * it from a db_skill_warp record. Serialize and DeSerialize move all six values through a
 * MemoryStream as ints, in declaration order.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class NinjaSkillWarpProperty : PropertyBase
	{
        public System.Int32 Level;

        public AutoGenerate.Type.HeroTitle HeroTitle;

        public System.Int32 Number;

        public System.Int32 WarpDistance;

        public System.Int32 RechargeTime;

        public System.Int32 BattlefieldCoolDown;

		public NinjaSkillWarpProperty() { }

		public void FillByDb(db_base data)
		{
			// A row of any other type makes the `as` cast return null, and the next line then
			// throws NullReferenceException.
			db_skill_warp temp = data as db_skill_warp;
			this.Level = temp.Level;
			this.HeroTitle = temp.HeroTitle;
			this.Number = temp.Number;
			this.WarpDistance = temp.WarpDistance;
			this.RechargeTime = temp.RechargeTime;
			this.BattlefieldCoolDown = temp.BattlefieldCoolDown;
		}
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, this.Level);
            // HeroTitle goes into the stream as its int value, so the enum's numbering is part of
            // the stored format.
            RecordHelper.WriteInt(stream, (int)this.HeroTitle);
            RecordHelper.WriteInt(stream, this.Number);
            RecordHelper.WriteInt(stream, this.WarpDistance);
            RecordHelper.WriteInt(stream, this.RechargeTime);
            RecordHelper.WriteInt(stream, this.BattlefieldCoolDown);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.Level = RecordHelper.ReadInt(stream);
            // Any int becomes a HeroTitle here, including numbers that match no defined member.
            this.HeroTitle = (AutoGenerate.Type.HeroTitle)RecordHelper.ReadInt(stream);
            this.Number = RecordHelper.ReadInt(stream);
            this.WarpDistance = RecordHelper.ReadInt(stream);
            this.RechargeTime = RecordHelper.ReadInt(stream);
            this.BattlefieldCoolDown = RecordHelper.ReadInt(stream);
        }
	}
}
