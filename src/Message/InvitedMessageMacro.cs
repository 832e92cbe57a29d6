/*
 * Carries a clan invitation: the source player's id, name and level, the clan's id, name and icon
 * type, and a server message time. WriteImpl writes the seven values with Int64, string, Int32,
 * Int64, string, byte and Int64 helpers. ReadImpl reads the same sequence, so the two must stay
 * aligned. MacroType returns INVITED_MESSAGE_MACRO, which MacroFactory maps back to this class.
 */
using System;

namespace Message
{
	/// <summary>
	/// 邀请发来的工会邀请信息
	/// </summary>
	public class InvitedMessageMacro : AbstractMacro
	{
		/**
         * 邀请发来的工会邀请信息
         */
		public InvitedMessageMacro ()
		{
		}
		
		public InvitedMessageMacro (long SourcePlayerId, String SourcePlayerName, int SourcePlayerLevel, long ClanId, String ClanName, byte ClanIconType, long MsgTimeInServer)
		{
			this.SourcePlayerId = SourcePlayerId;
			this.SourcePlayerName = SourcePlayerName;
			this.SourcePlayerLevel = SourcePlayerLevel;
			this.ClanId = ClanId;
			this.ClanName = ClanName;
			this.ClanIconType = ClanIconType;
			this.MsgTimeInServer = MsgTimeInServer;
		}
		
		public long SourcePlayerId {
			get;
			set;
		}
	
		public String SourcePlayerName {
			get;
			set;
		}
	
		public int SourcePlayerLevel {
			get;
			set;
		}
	
		public long ClanId {
			get;
			set;
		}
	
		public String ClanName {
			get;
			set;
		}
	
		/// <summary>
		/// A byte property using the byte helpers, so icon codes range from 0 to 255.
		/// </summary>
		public byte ClanIconType {
			get;
			set;
		}
	
		public long MsgTimeInServer {
			get;
			set;
		}
		
		public override short MacroType {
			get { return global::Message.MacroType.INVITED_MESSAGE_MACRO; }
		}		

		protected override AbstractMacro NewLocal (short type)
		{
			// Throws for every type value, so this macro resolves no local type.
			throw new ArgumentException ("local " + type + "'s class does not exist");
		}

		public override void WriteImpl (Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt64 (buffer, SourcePlayerId);
			// The first of two strings in the layout; each one is followed by fixed-width values
			// and must be read with the string helper at the same position.
			MessageUtil.WriteString (buffer, SourcePlayerName);
			MessageUtil.WriteInt32 (buffer, SourcePlayerLevel);
			MessageUtil.WriteInt64 (buffer, ClanId);
			MessageUtil.WriteString (buffer, ClanName);
			MessageUtil.WriteByte (buffer, ClanIconType);
			MessageUtil.WriteInt64 (buffer, MsgTimeInServer);
		}

		public override void ReadImpl (Rudp.RudpBuffer buffer)
		{
			SourcePlayerId = MessageUtil.ReadInt64 (buffer);
			SourcePlayerName = MessageUtil.ReadString (buffer);
			SourcePlayerLevel = MessageUtil.ReadInt32 (buffer);
			ClanId = MessageUtil.ReadInt64 (buffer);
			// ClanName is read after ClanId and before the icon byte, matching WriteImpl.
			ClanName = MessageUtil.ReadString (buffer);
			ClanIconType = MessageUtil.ReadByte (buffer);
			MsgTimeInServer = MessageUtil.ReadInt64 (buffer);
		}
		
			public override bool Equals (object obj)
		{
			InvitedMessageMacro value = obj as InvitedMessageMacro;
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
			// A null SourcePlayerName or ClanName appends nothing after its label.
			System.Text.StringBuilder buf = new System.Text.StringBuilder ();
			buf.Append ("InvitedMessageMacro [");
			buf.Append ("SourcePlayerId = ");
			buf.Append (SourcePlayerId);
			buf.Append (", ");
			buf.Append ("SourcePlayerName = ");
			buf.Append (SourcePlayerName);
			buf.Append (", ");
			buf.Append ("SourcePlayerLevel = ");
			buf.Append (SourcePlayerLevel);
			buf.Append (", ");
			buf.Append ("ClanId = ");
			buf.Append (ClanId);
			buf.Append (", ");
			buf.Append ("ClanName = ");
			buf.Append (ClanName);
			buf.Append (", ");
			buf.Append ("ClanIconType = ");
			buf.Append (ClanIconType);
			buf.Append (", ");
			buf.Append ("MsgTimeInServer = ");
			buf.Append (MsgTimeInServer);
			buf.Append ("]");
			return buf.ToString ();
		}
	}
}
