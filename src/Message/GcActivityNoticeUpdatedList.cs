/*
 * Network message with two arrays under a fixed type code and name: ActivityNoticeMacro values in
 * AddedOrUpdatedArray and int values in RemovedArray. WriteImpl sends each array as a 32-bit count
 * followed by its elements, the macro array first. ReadImpl mirrors that sequence exactly. The
 * count is what lets ReadImpl know where the first array ends and the second begins, so the
 * element encoding on both sides must match.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class GcActivityNoticeUpdatedList : AbstractNetMessage
    {
        public GcActivityNoticeUpdatedList()
        {
        }

		public GcActivityNoticeUpdatedList(ActivityNoticeMacro[] AddedOrUpdatedArray, int[] RemovedArray)
		{
			this.AddedOrUpdatedArray = AddedOrUpdatedArray;
			this.RemovedArray = RemovedArray;
		}

		public ActivityNoticeMacro[] AddedOrUpdatedArray	{ get; set; }

		public int[] RemovedArray	{ get; set; }

        public override short Type
        {
            get { return 802; }
        }

        public override string TypeName
        {
            get { return "GC_ACTIVITY_NOTICE_UPDATED_LIST"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			// -1 marks a null array; an empty array writes 0 and reads back as an empty array
			// rather than null.
			if(this.AddedOrUpdatedArray == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.AddedOrUpdatedArray.Length);
				foreach(ActivityNoticeMacro elem in this.AddedOrUpdatedArray) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
			// The second count follows the last element of the first array, so the first array's
			// encoding fixes where this starts.
			if(this.RemovedArray == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.RemovedArray.Length);
				foreach(int elem in this.RemovedArray) {
					MessageUtil.WriteInt32(buffer, elem);
				}
			}
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			 int AddedOrUpdatedArrayLength = MessageUtil.ReadInt32(buffer);
			 // A negative count skips the loop and leaves the property as it was, so a fresh
			 // instance keeps null.
			 if(AddedOrUpdatedArrayLength >= 0) {
				List<ActivityNoticeMacro> AddedOrUpdatedArrayItems = new List<ActivityNoticeMacro>();
				for(int i = 0; i < AddedOrUpdatedArrayLength; ++i) {
					// The cast throws InvalidCastException if ReadMacro hands back a different
					// macro type.
					AddedOrUpdatedArrayItems.Add((ActivityNoticeMacro)MessageUtil.ReadMacro(buffer));
				}
				this.AddedOrUpdatedArray = AddedOrUpdatedArrayItems.ToArray();
			}
			 int RemovedArrayLength = MessageUtil.ReadInt32(buffer);
			 // Same negative-count rule as the first array, applied independently.
			 if(RemovedArrayLength >= 0) {
				List<int> RemovedArrayItems = new List<int>();
				for(int i = 0; i < RemovedArrayLength; ++i) {
					// Elements are read as Int32 to match WriteInt32 above; a count of 3 reads
					// three ints.
					RemovedArrayItems.Add(MessageUtil.ReadInt32(buffer));
				}
				this.RemovedArray = RemovedArrayItems.ToArray();
			}
        }

        public override bool Equals(object obj)
        {
            GcActivityNoticeUpdatedList o = obj as GcActivityNoticeUpdatedList;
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
            builder.Append("GcActivityNoticeUpdatedList [");
            builder.Append("AddedOrUpdatedArray = ");
            // Appending an array shows its type name, not its elements.
            builder.Append(AddedOrUpdatedArray);
            builder.Append(", ");
            builder.Append("RemovedArray = ");
            builder.Append(RemovedArray);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
