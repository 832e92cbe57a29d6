/*
 * Holds five int properties, FristPlayGame, EventID, ActionID, FinishEvent and RenameCount. It
 * writes and reads them as Int32 values in that order through a Rudp buffer. MacroType returns
 * EVENT_MACRO, which MacroFactory maps back to this class.
 */
using System;

namespace Message
{
	/// <summary>
	/// 事件消息
	/// </summary>
	public class EventMacro : AbstractMacro
	{
		/**
         * 事件消息
         */
		public EventMacro ()
		{
		}
		
		/// <summary>
		/// Parameters follow the order in which WriteImpl writes the properties.
		/// </summary>
		public EventMacro (int FristPlayGame, int EventID, int ActionID, int FinishEvent, int RenameCount)
		{
			this.FristPlayGame = FristPlayGame;
			this.EventID = EventID;
			this.ActionID = ActionID;
			this.FinishEvent = FinishEvent;
			this.RenameCount = RenameCount;
		}
		
		public int FristPlayGame {
			get;
			set;
		}
	
		public int EventID {
			get;
			set;
		}
	
		public int ActionID {
			get;
			set;
		}
	
		public int FinishEvent {
			get;
			set;
		}
	
		public int RenameCount {
			get;
			set;
		}
		
		public override short MacroType {
			get { return global::Message.MacroType.EVENT_MACRO; }
		}		

		protected override AbstractMacro NewLocal (short type)
		{
			// Throws for every type value, so this macro resolves no local type.
			throw new ArgumentException ("local " + type + "'s class does not exist");
		}

		public override void WriteImpl (Rudp.RudpBuffer buffer)
		{
			// All five fields share one helper, so a reordering mistake here would not fail at
			// read time; the values would land silently in the wrong properties.
			MessageUtil.WriteInt32 (buffer, FristPlayGame);
			MessageUtil.WriteInt32 (buffer, EventID);
			MessageUtil.WriteInt32 (buffer, ActionID);
			MessageUtil.WriteInt32 (buffer, FinishEvent);
			MessageUtil.WriteInt32 (buffer, RenameCount);
		}

		public override void ReadImpl (Rudp.RudpBuffer buffer)
		{
			// Must match WriteImpl one for one; an extra or missing read shifts every later field.
			FristPlayGame = MessageUtil.ReadInt32 (buffer);
			EventID = MessageUtil.ReadInt32 (buffer);
			ActionID = MessageUtil.ReadInt32 (buffer);
			FinishEvent = MessageUtil.ReadInt32 (buffer);
			RenameCount = MessageUtil.ReadInt32 (buffer);
		}
		
			public override bool Equals (object obj)
		{
			EventMacro value = obj as EventMacro;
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
			// Builds a bracketed name = value list of the five properties in wire order.
			System.Text.StringBuilder buf = new System.Text.StringBuilder ();
			buf.Append ("EventMacro [");
			buf.Append ("FristPlayGame = ");
			buf.Append (FristPlayGame);
			buf.Append (", ");
			buf.Append ("EventID = ");
			buf.Append (EventID);
			buf.Append (", ");
			buf.Append ("ActionID = ");
			buf.Append (ActionID);
			buf.Append (", ");
			buf.Append ("FinishEvent = ");
			buf.Append (FinishEvent);
			buf.Append (", ");
			buf.Append ("RenameCount = ");
			buf.Append (RenameCount);
			buf.Append ("]");
			return buf.ToString ();
		}
	}
}
