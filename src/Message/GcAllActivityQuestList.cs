/*
 * Network message holding one array of ActivityQuestMacro values under a fixed type code and name.
 * WriteImpl sends a 32-bit count then each macro, encoding null as -1. ReadImpl reads the count
 * and exactly that many macros. Any negative count leaves QuestList unset.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class GcAllActivityQuestList : AbstractNetMessage
    {
        public GcAllActivityQuestList()
        {
        }

		public GcAllActivityQuestList(ActivityQuestMacro[] QuestList)
		{
			this.QuestList = QuestList;
		}

		public ActivityQuestMacro[] QuestList	{ get; set; }

        public override short Type
        {
            get { return 651; }
        }

        public override string TypeName
        {
            get { return "GC_ALL_ACTIVITY_QUEST_LIST"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			// -1 distinguishes a null list from an empty one, which writes 0.
			if(this.QuestList == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.QuestList.Length);
				foreach(ActivityQuestMacro elem in this.QuestList) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			 int QuestListLength = MessageUtil.ReadInt32(buffer);
			 // A negative count leaves QuestList as it was; for example, count 2 reads two macros
			 // into a two-element array.
			 if(QuestListLength >= 0) {
				List<ActivityQuestMacro> QuestListItems = new List<ActivityQuestMacro>();
				for(int i = 0; i < QuestListLength; ++i) {
					// The cast throws InvalidCastException if ReadMacro yields another macro type.
					QuestListItems.Add((ActivityQuestMacro)MessageUtil.ReadMacro(buffer));
				}
				this.QuestList = QuestListItems.ToArray();
			}
        }

        public override bool Equals(object obj)
        {
            GcAllActivityQuestList o = obj as GcAllActivityQuestList;
            // Null or an object of another type yields false before the builder is consulted.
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
            builder.Append("GcAllActivityQuestList [");
            builder.Append("QuestList = ");
            // Appending an array shows its type name rather than its entries.
            builder.Append(QuestList);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
