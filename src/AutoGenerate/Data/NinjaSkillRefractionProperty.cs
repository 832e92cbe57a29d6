/*
 * Holds one row of this skill's per-level data: Level, a HeroTitle enum and six numbers, of which
 * only AddDps is a float. FillByDb copies the row from a db_skill_refraction record. Serialize and
 * DeSerialize write and read the fields in declaration order through RecordHelper.
 */
using AutoGenerate.DbClass;
using System;
using System.IO;

namespace AutoGenerate.Data
{
    [Serializable]
	public class NinjaSkillRefractionProperty : PropertyBase
	{
        public System.Int32 Level;

        public AutoGenerate.Type.HeroTitle HeroTitle;

        public System.Int32 Number;

        public System.Single AddDps;

        public System.Int32 ShieldNumber;

        public System.Int32 LastTime;

        public System.Int32 RechargeTime;

        public System.Int32 BattlefieldCoolDown;

		public NinjaSkillRefractionProperty() { }

		public void FillByDb(db_base data)
		{
			// The `as` cast gives null for any other row type, so the first assignment would then
			// throw NullReferenceException.
			db_skill_refraction temp = data as db_skill_refraction;
			this.Level = temp.Level;
			this.HeroTitle = temp.HeroTitle;
			this.Number = temp.Number;
			this.AddDps = temp.AddDps;
			this.ShieldNumber = temp.ShieldNumber;
			this.LastTime = temp.LastTime;
			this.RechargeTime = temp.RechargeTime;
			this.BattlefieldCoolDown = temp.BattlefieldCoolDown;
		}
        public override void Serialize(MemoryStream stream)
        {
            RecordHelper.WriteInt(stream, this.Level);
            // The enum is stored as its underlying int through a cast and cast back on reading.
            // Renumbering HeroTitle members would therefore change the meaning of records already
            // written.
            RecordHelper.WriteInt(stream, (int)this.HeroTitle);
            RecordHelper.WriteInt(stream, this.Number);
            // AddDps is the one float here; both sides must keep the float calls, or every field
            // after it is misread.
            RecordHelper.WriteFloat(stream, this.AddDps);
            RecordHelper.WriteInt(stream, this.ShieldNumber);
            RecordHelper.WriteInt(stream, this.LastTime);
            RecordHelper.WriteInt(stream, this.RechargeTime);
            RecordHelper.WriteInt(stream, this.BattlefieldCoolDown);
        }
        public override void DeSerialize(MemoryStream stream)
        {
            this.Level = RecordHelper.ReadInt(stream);
            // Casting an int to an enum does not check that the value is a defined member, so an
            // unknown number is kept unchanged.
            this.HeroTitle = (AutoGenerate.Type.HeroTitle)RecordHelper.ReadInt(stream);
            this.Number = RecordHelper.ReadInt(stream);
            this.AddDps = RecordHelper.ReadFloat(stream);
            this.ShieldNumber = RecordHelper.ReadInt(stream);
            this.LastTime = RecordHelper.ReadInt(stream);
            this.RechargeTime = RecordHelper.ReadInt(stream);
            this.BattlefieldCoolDown = RecordHelper.ReadInt(stream);
        }
	}
}
