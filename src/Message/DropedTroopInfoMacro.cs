/*
 * Carries a troop entry of Type, Number and Level as byte, short and byte values and serializes it
 * to and from a Rudp buffer in that order. MacroType returns DROPED_TROOP_INFO_MACRO, which
 * MacroFactory maps back to this class.
 */
using System;

namespace Message
{
	/// <summary>
	/// 玩家掉落的兵种信息
	/// </summary>
	public class DropedTroopInfoMacro : AbstractMacro
	{
		/**
         * 玩家掉落的兵种信息
         */
		public DropedTroopInfoMacro ()
		{
		}
		
		/// <summary>
		/// Widths are fixed by the property types: Type and Level are bytes (0 to 255) and Number
		/// is a short (-32768 to 32767).
		/// </summary>
		public DropedTroopInfoMacro (byte Type, short Number, byte Level)
		{
			this.Type = Type;
			this.Number = Number;
			this.Level = Level;
		}
		
		public byte Type {
			get;
			set;
		}
	
		public short Number {
			get;
			set;
		}
	
		public byte Level {
			get;
			set;
		}
		
		public override short MacroType {
			get { return global::Message.MacroType.DROPED_TROOP_INFO_MACRO; }
		}		

		protected override AbstractMacro NewLocal (short type)
		{
			// Throws for every type value, so this macro resolves no local type.
			throw new ArgumentException ("local " + type + "'s class does not exist");
		}

		public override void WriteImpl (Rudp.RudpBuffer buffer)
		{
			// Uses the byte and Int16 helpers to match the property widths; ReadImpl reads them
			// back with the same helpers in the same order.
			MessageUtil.WriteByte (buffer, Type);
			MessageUtil.WriteInt16 (buffer, Number);
			MessageUtil.WriteByte (buffer, Level);
		}

		public override void ReadImpl (Rudp.RudpBuffer buffer)
		{
			Type = MessageUtil.ReadByte (buffer);
			Number = MessageUtil.ReadInt16 (buffer);
			Level = MessageUtil.ReadByte (buffer);
		}
		
			public override bool Equals (object obj)
		{
			DropedTroopInfoMacro value = obj as DropedTroopInfoMacro;
			if (value == null) {
				return false;
			}
			EqualsBuilder builder = new EqualsBuilder ();
			bool result = builder.IsEquals;
			return result;
		}

		public override int GetHashCode ()
		{
			HashCodeBuilder builder = new HashCodeBuilder ();
			return builder.HashCode;
		}

		public override String ToString ()
		{
			// Type and Level are appended as their numeric byte values.
			System.Text.StringBuilder buf = new System.Text.StringBuilder ();
			buf.Append ("DropedTroopInfoMacro [");
			buf.Append ("Type = ");
			buf.Append (Type);
			buf.Append (", ");
			buf.Append ("Number = ");
			buf.Append (Number);
			buf.Append (", ");
			buf.Append ("Level = ");
			buf.Append (Level);
			buf.Append ("]");
			return buf.ToString ();
		}
	}
}
