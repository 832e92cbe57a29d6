/*
 * Describes a hero as nine numeric properties: Type, Level, Exp, Life, two SkillCollDownTimer
 * values, two SkillCount values and StartCureTime. WriteImpl writes four Int32 values, two Int64
 * values, two Int32 values and a final Int64. ReadImpl reads the same sequence back, so the two
 * methods must change together. MacroType returns DROPED_HERO_INFO_MACRO, which MacroFactory maps
 * back to this class. Equals compares all nine properties.
 */
using System;

namespace Message
{
	/// <summary>
	/// 玩家掉落的英雄信息
	/// </summary>
	public class DropedHeroInfoMacro : AbstractMacro
	{
		/**
         * 玩家掉落的英雄信息
         */
		public DropedHeroInfoMacro ()
		{
		}
		
		/// <summary>
		/// Parameters come in the same order in which WriteImpl writes the properties.
		/// </summary>
		public DropedHeroInfoMacro (int Type, int Level, int Exp, int Life, long SkillCollDownTimer0, long SkillCollDownTimer1, int SkillCount0, int SkillCount1, long StartCureTime)
		{
			this.Type = Type;
			this.Level = Level;
			this.Exp = Exp;
			this.Life = Life;
			this.SkillCollDownTimer0 = SkillCollDownTimer0;
			this.SkillCollDownTimer1 = SkillCollDownTimer1;
			this.SkillCount0 = SkillCount0;
			this.SkillCount1 = SkillCount1;
			this.StartCureTime = StartCureTime;
		}
		
		/// <summary>
		/// This Type is an int property of the hero and is separate from MacroType, which
		/// identifies the macro class.
		/// </summary>
		public int Type {
			get;
			set;
		}
	
		public int Level {
			get;
			set;
		}
	
		public int Exp {
			get;
			set;
		}
	
		public int Life {
			get;
			set;
		}
	
		/// <summary>
		/// The two timers and StartCureTime are long and use the Int64 helpers; the other six
		/// properties are int.
		/// </summary>
		public long SkillCollDownTimer0 {
			get;
			set;
		}
	
		public long SkillCollDownTimer1 {
			get;
			set;
		}
	
		public int SkillCount0 {
			get;
			set;
		}
	
		public int SkillCount1 {
			get;
			set;
		}
	
		public long StartCureTime {
			get;
			set;
		}
		
		public override short MacroType {
			get { return global::Message.MacroType.DROPED_HERO_INFO_MACRO; }
		}		

		protected override AbstractMacro NewLocal (short type)
		{
			// Throws for every type value, so this macro resolves no local type.
			throw new ArgumentException ("local " + type + "'s class does not exist");
		}

		public override void WriteImpl (Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt32 (buffer, Type);
			MessageUtil.WriteInt32 (buffer, Level);
			MessageUtil.WriteInt32 (buffer, Exp);
			MessageUtil.WriteInt32 (buffer, Life);
			// The index 0 and 1 values go out as pairs, both timers before both counts; the layout
			// is not grouped per skill.
			MessageUtil.WriteInt64 (buffer, SkillCollDownTimer0);
			MessageUtil.WriteInt64 (buffer, SkillCollDownTimer1);
			MessageUtil.WriteInt32 (buffer, SkillCount0);
			MessageUtil.WriteInt32 (buffer, SkillCount1);
			MessageUtil.WriteInt64 (buffer, StartCureTime);
		}

		public override void ReadImpl (Rudp.RudpBuffer buffer)
		{
			// Follows the write order exactly; reading SkillCount0 before the two timers would
			// take its value from the timer data.
			Type = MessageUtil.ReadInt32 (buffer);
			Level = MessageUtil.ReadInt32 (buffer);
			Exp = MessageUtil.ReadInt32 (buffer);
			Life = MessageUtil.ReadInt32 (buffer);
			SkillCollDownTimer0 = MessageUtil.ReadInt64 (buffer);
			SkillCollDownTimer1 = MessageUtil.ReadInt64 (buffer);
			SkillCount0 = MessageUtil.ReadInt32 (buffer);
			SkillCount1 = MessageUtil.ReadInt32 (buffer);
			StartCureTime = MessageUtil.ReadInt64 (buffer);
		}
		
			public override bool Equals (object obj)
		{
			DropedHeroInfoMacro value = obj as DropedHeroInfoMacro;
			if (value == null) {
				return false;
			}
			EqualsBuilder builder = new EqualsBuilder ();
			// True only for another DropedHeroInfoMacro with all nine properties equal while
			// builder.IsEquals holds; null or another type returns false at the check above.
			bool result = builder.IsEquals
				&& Type == value.Type && Level == value.Level && Exp == value.Exp && Life == value.Life
				&& SkillCollDownTimer0 == value.SkillCollDownTimer0 && SkillCollDownTimer1 == value.SkillCollDownTimer1
				&& SkillCount0 == value.SkillCount0 && SkillCount1 == value.SkillCount1
				&& StartCureTime == value.StartCureTime;
			return result;
		}

		public override int GetHashCode ()
		{
			HashCodeBuilder builder = new HashCodeBuilder ();
			return builder.HashCode;
		}

		public override String ToString ()
		{
			// Builds a bracketed name = value list of all nine properties in their wire order.
			System.Text.StringBuilder buf = new System.Text.StringBuilder ();
			buf.Append ("DropedHeroInfoMacro [");
			buf.Append ("Type = ");
			buf.Append (Type);
			buf.Append (", ");
			buf.Append ("Level = ");
			buf.Append (Level);
			buf.Append (", ");
			buf.Append ("Exp = ");
			buf.Append (Exp);
			buf.Append (", ");
			buf.Append ("Life = ");
			buf.Append (Life);
			buf.Append (", ");
			buf.Append ("SkillCollDownTimer0 = ");
			buf.Append (SkillCollDownTimer0);
			buf.Append (", ");
			buf.Append ("SkillCollDownTimer1 = ");
			buf.Append (SkillCollDownTimer1);
			buf.Append (", ");
			buf.Append ("SkillCount0 = ");
			buf.Append (SkillCount0);
			buf.Append (", ");
			buf.Append ("SkillCount1 = ");
			buf.Append (SkillCount1);
			buf.Append (", ");
			buf.Append ("StartCureTime = ");
			buf.Append (StartCureTime);
			buf.Append ("]");
			return buf.ToString ();
		}
	}
}
