/*
 * Describes a player who can be invited to a clan by id, name, level, fame and current title. It
 * serializes them to and from a Rudp buffer as one Int64, one string and three Int32 values.
 * MacroType returns INVITED_PLAYER_MACRO, which MacroFactory maps back to this class.
 */
using System;

namespace Message
{
	/// <summary>
	/// 工会邀请资格消息
	/// </summary>
	public class InvitedPlayerMacro : AbstractMacro
	{
		/**
         * 工会邀请资格消息
         */
		public InvitedPlayerMacro ()
		{
		}
		
		public InvitedPlayerMacro (long PlayerId, String Name, int Level, int Fame, int CurrentTitle)
		{
			this.PlayerId = PlayerId;
			this.Name = Name;
			this.Level = Level;
			this.Fame = Fame;
			this.CurrentTitle = CurrentTitle;
		}
		
		public long PlayerId {
			get;
			set;
		}
	
		public String Name {
			get;
			set;
		}
	
		public int Level {
			get;
			set;
		}
	
		public int Fame {
			get;
			set;
		}
	
		public int CurrentTitle {
			get;
			set;
		}
		
		public override short MacroType {
			get { return global::Message.MacroType.INVITED_PLAYER_MACRO; }
		}		

		protected override AbstractMacro NewLocal (short type)
		{
			// Throws for every type value, so this macro resolves no local type.
			throw new ArgumentException ("local " + type + "'s class does not exist");
		}

		public override void WriteImpl (Rudp.RudpBuffer buffer)
		{
			// The write order is PlayerId, Name, Level, Fame, CurrentTitle; ReadImpl mirrors it.
			MessageUtil.WriteInt64 (buffer, PlayerId);
			MessageUtil.WriteString (buffer, Name);
			MessageUtil.WriteInt32 (buffer, Level);
			MessageUtil.WriteInt32 (buffer, Fame);
			MessageUtil.WriteInt32 (buffer, CurrentTitle);
		}

		public override void ReadImpl (Rudp.RudpBuffer buffer)
		{
			PlayerId = MessageUtil.ReadInt64 (buffer);
			// Name is read with the string helper right after PlayerId so that the three ints that
			// follow line up.
			Name = MessageUtil.ReadString (buffer);
			Level = MessageUtil.ReadInt32 (buffer);
			Fame = MessageUtil.ReadInt32 (buffer);
			CurrentTitle = MessageUtil.ReadInt32 (buffer);
		}
		
			public override bool Equals (object obj)
		{
			InvitedPlayerMacro value = obj as InvitedPlayerMacro;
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
			// Builds a bracketed name = value list; a null Name appends nothing after its label.
			System.Text.StringBuilder buf = new System.Text.StringBuilder ();
			buf.Append ("InvitedPlayerMacro [");
			buf.Append ("PlayerId = ");
			buf.Append (PlayerId);
			buf.Append (", ");
			buf.Append ("Name = ");
			buf.Append (Name);
			buf.Append (", ");
			buf.Append ("Level = ");
			buf.Append (Level);
			buf.Append (", ");
			buf.Append ("Fame = ");
			buf.Append (Fame);
			buf.Append (", ");
			buf.Append ("CurrentTitle = ");
			buf.Append (CurrentTitle);
			buf.Append ("]");
			return buf.ToString ();
		}
	}
}
