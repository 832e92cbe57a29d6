/*
 * Network message that carries one player id and an array of QuestMacro values under a fixed type
 * code and name. WriteImpl emits the 64-bit id, then a 32-bit element count, then each element
 * through MessageUtil.WriteMacro. ReadImpl consumes the same fields in the same order, so the two
 * methods have to change together. A null array travels as count -1 and an empty one as 0, so the
 * receiver can tell them apart.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class CgUpdateQuest : AbstractNetMessage
    {
        public CgUpdateQuest()
        {
        }

		/// <summary>
		/// Keeps the array reference as given, so later changes to the caller's array show up in
		/// this message.
		/// </summary>
		public CgUpdateQuest(long PlayerId, QuestMacro[] QuestList)
		{
			this.PlayerId = PlayerId;
			this.QuestList = QuestList;
		}

		public long PlayerId	{ get; set; }

		public QuestMacro[] QuestList	{ get; set; }

        public override short Type
        {
            get { return 603; }
        }

        public override string TypeName
        {
            get { return "CG_UPDATE_QUEST"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			MessageUtil.WriteInt64(buffer, this.PlayerId);
			// Count -1 stands for a null array; writing 0 instead would make it read back as an
			// empty array.
			if(this.QuestList == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.QuestList.Length);
				foreach(QuestMacro elem in this.QuestList) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			PlayerId = MessageUtil.ReadInt64(buffer);
			 int QuestListLength = MessageUtil.ReadInt32(buffer);
			 // Any negative count leaves QuestList as it was, which is null on a new instance. A
			 // count of 2 reads exactly two macros into a two-element array.
			 if(QuestListLength >= 0) {
				List<QuestMacro> QuestListItems = new List<QuestMacro>();
				for(int i = 0; i < QuestListLength; ++i) {
					// Throws InvalidCastException if the macro read back is some other type.
					QuestListItems.Add((QuestMacro)MessageUtil.ReadMacro(buffer));
				}
				this.QuestList = QuestListItems.ToArray();
			}
        }

        public override bool Equals(object obj)
        {
            CgUpdateQuest o = obj as CgUpdateQuest;
            if(o == null) {
                return false;
            }
            bool result = new EqualsBuilder()
						.IsEquals;
            return result;
        }

        public override int GetHashCode()
        {
            int result = new HashCodeBuilder()
						.HashCode;
            return result;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("CgUpdateQuest [");
            builder.Append("PlayerId = ");
            builder.Append(PlayerId);
            builder.Append(", ");
            builder.Append("QuestList = ");
            // An array is appended through its ToString, which gives the type name rather than the
            // elements; a null value appends nothing.
            builder.Append(QuestList);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
