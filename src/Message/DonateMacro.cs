/*
 * Holds one donation record about a target player and serializes it to and from a Rudp buffer. The
 * record has the player's id, name, level and title, the donate time, and the current and maximum
 * donate counts. WriteImpl writes the seven properties in a fixed order, mixing Int64, string and
 * Int32 helpers, and ReadImpl must read them back with the same helpers in the same order.
 * MacroType returns DONATE_MACRO, which MacroFactory maps back to this class. Equals compares
 * every property, using String.Equals for the name.
 */
using System;

namespace Message
{
	/// <summary>
	/// 捐赠信息
	/// </summary>
	public class DonateMacro : AbstractMacro
	{
		/**
         * 捐赠信息
         */
		public DonateMacro ()
		{
		}
		
		/// <summary>
		/// Copies the seven values as given; no check ties CurrentDonateCount to MaxDonateCount.
		/// </summary>
		public DonateMacro (long TargetPlayerId, String TargetPlayerName, int TargetPlayerLevel, int TargetPlayerTitle, long TargetDonateTime, int CurrentDonateCount, int MaxDonateCount)
		{
			this.TargetPlayerId = TargetPlayerId;
			this.TargetPlayerName = TargetPlayerName;
			this.TargetPlayerLevel = TargetPlayerLevel;
			this.TargetPlayerTitle = TargetPlayerTitle;
			this.TargetDonateTime = TargetDonateTime;
			this.CurrentDonateCount = CurrentDonateCount;
			this.MaxDonateCount = MaxDonateCount;
		}
		
		public long TargetPlayerId {
			get;
			set;
		}
	
		public String TargetPlayerName {
			get;
			set;
		}
	
		public int TargetPlayerLevel {
			get;
			set;
		}
	
		public int TargetPlayerTitle {
			get;
			set;
		}
	
		public long TargetDonateTime {
			get;
			set;
		}
	
		public int CurrentDonateCount {
			get;
			set;
		}
	
		public int MaxDonateCount {
			get;
			set;
		}
		
		public override short MacroType {
			get { return global::Message.MacroType.DONATE_MACRO; }
		}		

		protected override AbstractMacro NewLocal (short type)
		{
			// Throws for every type value, so this macro resolves no local type.
			throw new ArgumentException ("local " + type + "'s class does not exist");
		}

		public override void WriteImpl (Rudp.RudpBuffer buffer)
		{
			// This order is the wire layout: Int64 id, string name, two Int32 values, Int64 time,
			// then two Int32 counts. Any change here must be mirrored in ReadImpl.
			MessageUtil.WriteInt64 (buffer, TargetPlayerId);
			MessageUtil.WriteString (buffer, TargetPlayerName);
			MessageUtil.WriteInt32 (buffer, TargetPlayerLevel);
			MessageUtil.WriteInt32 (buffer, TargetPlayerTitle);
			MessageUtil.WriteInt64 (buffer, TargetDonateTime);
			MessageUtil.WriteInt32 (buffer, CurrentDonateCount);
			MessageUtil.WriteInt32 (buffer, MaxDonateCount);
		}

		public override void ReadImpl (Rudp.RudpBuffer buffer)
		{
			TargetPlayerId = MessageUtil.ReadInt64 (buffer);
			// The name sits between fixed-width values, so it must be read here with the string
			// helper, or every later field is misaligned.
			TargetPlayerName = MessageUtil.ReadString (buffer);
			TargetPlayerLevel = MessageUtil.ReadInt32 (buffer);
			TargetPlayerTitle = MessageUtil.ReadInt32 (buffer);
			TargetDonateTime = MessageUtil.ReadInt64 (buffer);
			CurrentDonateCount = MessageUtil.ReadInt32 (buffer);
			MaxDonateCount = MessageUtil.ReadInt32 (buffer);
		}
		
			public override bool Equals (object obj)
		{
			DonateMacro value = obj as DonateMacro;
			if (value == null) {
				return false;
			}
			EqualsBuilder builder = new EqualsBuilder ();
			// The static String.Equals(string, string) does not throw on a null TargetPlayerName,
			// and two null names compare equal.
			bool result = builder.IsEquals
				&& TargetPlayerId == value.TargetPlayerId
				&& String.Equals (TargetPlayerName, value.TargetPlayerName)
				&& TargetPlayerLevel == value.TargetPlayerLevel
				&& TargetPlayerTitle == value.TargetPlayerTitle
				&& TargetDonateTime == value.TargetDonateTime
				&& CurrentDonateCount == value.CurrentDonateCount
				&& MaxDonateCount == value.MaxDonateCount;
			return result;
		}

		public override int GetHashCode ()
		{
			HashCodeBuilder builder = new HashCodeBuilder ();
			return builder.HashCode;
		}

		public override String ToString ()
		{
			// Lists every property as name = value; a null name appends nothing after its label.
			System.Text.StringBuilder buf = new System.Text.StringBuilder ();
			buf.Append ("DonateMacro [");
			buf.Append ("TargetPlayerId = ");
			buf.Append (TargetPlayerId);
			buf.Append (", ");
			buf.Append ("TargetPlayerName = ");
			buf.Append (TargetPlayerName);
			buf.Append (", ");
			buf.Append ("TargetPlayerLevel = ");
			buf.Append (TargetPlayerLevel);
			buf.Append (", ");
			buf.Append ("TargetPlayerTitle = ");
			buf.Append (TargetPlayerTitle);
			buf.Append (", ");
			buf.Append ("TargetDonateTime = ");
			buf.Append (TargetDonateTime);
			buf.Append (", ");
			buf.Append ("CurrentDonateCount = ");
			buf.Append (CurrentDonateCount);
			buf.Append (", ");
			buf.Append ("MaxDonateCount = ");
			buf.Append (MaxDonateCount);
			buf.Append ("]");
			return buf.ToString ();
		}
	}
}
