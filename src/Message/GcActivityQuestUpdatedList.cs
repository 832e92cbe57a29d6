/*
 * Network message carrying ActivityQuestMacro entries in AddedOrUpdatedList and 64-bit ids in
 * RemovedList, under a fixed type code and name. Both arrays use a 32-bit count followed by
 * elements: macros through WriteMacro, ids through WriteInt64, the added list first. ReadImpl
 * reads them back in that order with matching element readers. Either array can be null, empty or
 * filled independently.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class GcActivityQuestUpdatedList : AbstractNetMessage
    {
        public GcActivityQuestUpdatedList()
        {
        }

		public GcActivityQuestUpdatedList(ActivityQuestMacro[] AddedOrUpdatedList, long[] RemovedList)
		{
			this.AddedOrUpdatedList = AddedOrUpdatedList;
			this.RemovedList = RemovedList;
		}

		public ActivityQuestMacro[] AddedOrUpdatedList	{ get; set; }

		public long[] RemovedList	{ get; set; }

        public override short Type
        {
            get { return 652; }
        }

        public override string TypeName
        {
            get { return "GC_ACTIVITY_QUEST_UPDATED_LIST"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			// -1 encodes a null array; an empty one writes 0 and reads back as empty rather than
			// null.
			if(this.AddedOrUpdatedList == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.AddedOrUpdatedList.Length);
				foreach(ActivityQuestMacro elem in this.AddedOrUpdatedList) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
			// RemovedList holds longs, so its loop uses WriteInt64, and ReadImpl must use
			// ReadInt64 to stay aligned.
			if(this.RemovedList == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.RemovedList.Length);
				foreach(long elem in this.RemovedList) {
					MessageUtil.WriteInt64(buffer, elem);
				}
			}
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			 int AddedOrUpdatedListLength = MessageUtil.ReadInt32(buffer);
			 // A negative count skips the loop and leaves the property as it was, null on a fresh
			 // instance.
			 if(AddedOrUpdatedListLength >= 0) {
				List<ActivityQuestMacro> AddedOrUpdatedListItems = new List<ActivityQuestMacro>();
				for(int i = 0; i < AddedOrUpdatedListLength; ++i) {
					// The cast throws InvalidCastException if a different macro type is read.
					AddedOrUpdatedListItems.Add((ActivityQuestMacro)MessageUtil.ReadMacro(buffer));
				}
				this.AddedOrUpdatedList = AddedOrUpdatedListItems.ToArray();
			}
			 int RemovedListLength = MessageUtil.ReadInt32(buffer);
			 // Same rule for the second array, checked on its own count.
			 if(RemovedListLength >= 0) {
				List<long> RemovedListItems = new List<long>();
				for(int i = 0; i < RemovedListLength; ++i) {
					// For example, a RemovedList of {5, 6} is read as Int32 2 followed by two
					// Int64 values.
					RemovedListItems.Add(MessageUtil.ReadInt64(buffer));
				}
				this.RemovedList = RemovedListItems.ToArray();
			}
        }

        public override bool Equals(object obj)
        {
            GcActivityQuestUpdatedList o = obj as GcActivityQuestUpdatedList;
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
            builder.Append("GcActivityQuestUpdatedList [");
            builder.Append("AddedOrUpdatedList = ");
            // Appending an array shows its type name, not its elements.
            builder.Append(AddedOrUpdatedList);
            builder.Append(", ");
            builder.Append("RemovedList = ");
            builder.Append(RemovedList);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
