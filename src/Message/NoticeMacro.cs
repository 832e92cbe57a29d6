/*
 * Holds a notice made of an Id, an OrderWeight, short and long titles, a byte array Content and a
 * Read flag, and serializes it to and from a Rudp buffer. Content is sent as an Int32 count
 * followed by one byte per element, with -1 standing for a null array, so null and empty arrays
 * stay distinct. MacroType returns NOTICE_MACRO, which MacroFactory maps back to this class.
 * Equals compares Content element by element with LINQ's SequenceEqual.
 */
using System;
using System.Linq;

namespace Message
{
	/// <summary>
	/// 公告
	/// </summary>
	public class NoticeMacro : AbstractMacro
	{
		/**
         * 公告
         */
		public NoticeMacro ()
		{
		}
		
		/// <summary>
		/// Stores the Content reference as given, so later changes to the caller's array show
		/// through Content.
		/// </summary>
		public NoticeMacro (int Id, int OrderWeight, String ShortTitle, String LongTitle, byte[] Content, bool Read)
		{
			this.Id = Id;
			this.OrderWeight = OrderWeight;
			this.ShortTitle = ShortTitle;
			this.LongTitle = LongTitle;
			this.Content = Content;
			this.Read = Read;
		}
		
		public int Id {
			get;
			set;
		}
	
		public int OrderWeight {
			get;
			set;
		}
	
		public String ShortTitle {
			get;
			set;
		}
	
		public String LongTitle {
			get;
			set;
		}
	
		public byte[] Content {
			get;
			set;
		}
	
		public bool Read {
			get;
			set;
		}
		
		public override short MacroType {
			get { return global::Message.MacroType.NOTICE_MACRO; }
		}		

		/// <summary>
		/// Throws for every type value, so this macro resolves no local type.
		/// </summary>
		protected override AbstractMacro NewLocal (short type)
		{
			throw new ArgumentException ("local " + type + "'s class does not exist");
		}

		public override void WriteImpl (Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt32 (buffer, Id);
			MessageUtil.WriteInt32 (buffer, OrderWeight);
			MessageUtil.WriteString (buffer, ShortTitle);
			MessageUtil.WriteString (buffer, LongTitle);
			// Example: null writes only -1, an empty array writes 0, and {7, 9} writes 2, then 7,
			// then 9.
			if (Content == null) {
				MessageUtil.WriteInt32 (buffer, -1);
			} else {
				MessageUtil.WriteInt32 (buffer, Content.Length);
				foreach (byte value in Content) {
					MessageUtil.WriteByte (buffer, value);
				}
			}
			// Read comes after the content bytes, so its position in the buffer depends on the
			// array length.
			MessageUtil.WriteBool (buffer, Read);
		}

		public override void ReadImpl (Rudp.RudpBuffer buffer)
		{
			Id = MessageUtil.ReadInt32 (buffer);
			OrderWeight = MessageUtil.ReadInt32 (buffer);
			ShortTitle = MessageUtil.ReadString (buffer);
			LongTitle = MessageUtil.ReadString (buffer);
			// A count below zero skips this block and leaves Content unchanged, so an instance
			// fresh from MacroFactory keeps null; a count of 0 yields an empty array.
			int ContentCount = MessageUtil.ReadInt32 (buffer);
			if (ContentCount >= 0) {
				System.Collections.Generic.List<byte> ContentList = new System.Collections.Generic.List<byte> ();
				for (int ContentIndex = 0; ContentIndex < ContentCount; ++ContentIndex) {
					ContentList.Add (MessageUtil.ReadByte (buffer));
				}
				Content = ContentList.ToArray ();
			}
			Read = MessageUtil.ReadBool (buffer);
		}
		
			public override bool Equals (object obj)
		{
			NoticeMacro value = obj as NoticeMacro;
			if (value == null) {
				return false;
			}
			EqualsBuilder builder = new EqualsBuilder ();
			// Content matches when both references are the same, which includes both null, or when
			// both are non-null with equal bytes in order; one null and one empty array do not
			// match. Titles use string ==, which compares text.
			bool result = builder.IsEquals
				&& Id == value.Id
				&& OrderWeight == value.OrderWeight
				&& ShortTitle == value.ShortTitle
				&& LongTitle == value.LongTitle
				&& (Content == value.Content || (Content != null && value.Content != null && Content.SequenceEqual (value.Content)))
				&& Read == value.Read;
			return result;
		}

		public override int GetHashCode ()
		{
			HashCodeBuilder builder = new HashCodeBuilder ();
			return builder.HashCode;
		}

		public override String ToString ()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder ();
			buf.Append ("NoticeMacro [");
			buf.Append ("Id = ");
			buf.Append (Id);
			buf.Append (", ");
			buf.Append ("OrderWeight = ");
			buf.Append (OrderWeight);
			buf.Append (", ");
			buf.Append ("ShortTitle = ");
			buf.Append (ShortTitle);
			buf.Append (", ");
			buf.Append ("LongTitle = ");
			buf.Append (LongTitle);
			buf.Append (", ");
			buf.Append ("Content = ");
			// Append(object) on a byte array writes the array's type name, not its bytes, and a
			// null Content appends nothing.
			buf.Append (Content);
			buf.Append (", ");
			buf.Append ("Read = ");
			buf.Append (Read);
			buf.Append ("]");
			return buf.ToString ();
		}
	}
}
