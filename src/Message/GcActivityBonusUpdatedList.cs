/*
 * Network message carrying two arrays under a fixed type code and name: ActivityBonusMacro entries
 * in AddedOrUpdatedArray and int values in RemovedArray. Each array goes on the wire as a 32-bit
 * count followed by its elements: macros through MessageUtil.WriteMacro, ints through WriteInt32,
 * with the added array first. ReadImpl walks the same layout in the same order. Either array can
 * be null, empty or filled without affecting how the other is encoded.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class GcActivityBonusUpdatedList : AbstractNetMessage
    {
        public GcActivityBonusUpdatedList()
        {
        }

		public GcActivityBonusUpdatedList(ActivityBonusMacro[] AddedOrUpdatedArray, int[] RemovedArray)
		{
			this.AddedOrUpdatedArray = AddedOrUpdatedArray;
			this.RemovedArray = RemovedArray;
		}

		public ActivityBonusMacro[] AddedOrUpdatedArray	{ get; set; }

		public int[] RemovedArray	{ get; set; }

        public override short Type
        {
            get { return 855; }
        }

        public override string TypeName
        {
            get { return "GC_ACTIVITY_BONUS_UPDATED_LIST"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			// Null is written as count -1 so the reader keeps it apart from an empty array, which
			// writes 0.
			if(this.AddedOrUpdatedArray == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.AddedOrUpdatedArray.Length);
				foreach(ActivityBonusMacro elem in this.AddedOrUpdatedArray) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
			// As an example, one macro plus a null RemovedArray writes 1, then the macro, then -1.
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
			 // A negative count skips the loop and leaves the property as it was, null on a fresh
			 // instance.
			 if(AddedOrUpdatedArrayLength >= 0) {
				List<ActivityBonusMacro> AddedOrUpdatedArrayItems = new List<ActivityBonusMacro>();
				for(int i = 0; i < AddedOrUpdatedArrayLength; ++i) {
					// The cast throws InvalidCastException if the macro read back is of another
					// type.
					AddedOrUpdatedArrayItems.Add((ActivityBonusMacro)MessageUtil.ReadMacro(buffer));
				}
				this.AddedOrUpdatedArray = AddedOrUpdatedArrayItems.ToArray();
			}
			 int RemovedArrayLength = MessageUtil.ReadInt32(buffer);
			 // This count sits right after the last added macro. For example, a RemovedArray of
			 // {7, 9} reads 2, then 7 and 9.
			 if(RemovedArrayLength >= 0) {
				List<int> RemovedArrayItems = new List<int>();
				for(int i = 0; i < RemovedArrayLength; ++i) {
					RemovedArrayItems.Add(MessageUtil.ReadInt32(buffer));
				}
				this.RemovedArray = RemovedArrayItems.ToArray();
			}
        }

        public override bool Equals(object obj)
        {
            GcActivityBonusUpdatedList o = obj as GcActivityBonusUpdatedList;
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
            builder.Append("GcActivityBonusUpdatedList [");
            builder.Append("AddedOrUpdatedArray = ");
            // Appending an array shows its type name, not its contents; a null array appends
            // nothing.
            builder.Append(AddedOrUpdatedArray);
            builder.Append(", ");
            builder.Append("RemovedArray = ");
            builder.Append(RemovedArray);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
