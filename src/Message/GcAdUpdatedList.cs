/*
 * Network message with AdMacro entries in AddedOrUpdatedArray and int values in RemovedArray,
 * under a fixed type code and name. WriteImpl emits each array as a 32-bit count plus elements,
 * macros first and then ints. ReadImpl reads the same layout in the same order. The counts are the
 * only boundary between the two arrays, so element writers and readers must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class GcAdUpdatedList : AbstractNetMessage
    {
        public GcAdUpdatedList()
        {
        }

		public GcAdUpdatedList(AdMacro[] AddedOrUpdatedArray, int[] RemovedArray)
		{
			this.AddedOrUpdatedArray = AddedOrUpdatedArray;
			this.RemovedArray = RemovedArray;
		}

		public AdMacro[] AddedOrUpdatedArray	{ get; set; }

		public int[] RemovedArray	{ get; set; }

        public override short Type
        {
            get { return 902; }
        }

        public override string TypeName
        {
            get { return "GC_AD_UPDATED_LIST"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			// Null becomes count -1 so the reader can tell it from an empty array, which sends 0.
			if(this.AddedOrUpdatedArray == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.AddedOrUpdatedArray.Length);
				foreach(AdMacro elem in this.AddedOrUpdatedArray) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
			// As an example, an empty AddedOrUpdatedArray with RemovedArray {4} writes 0, 1, 4.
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
			 // A negative count leaves the property untouched, null on a fresh instance.
			 if(AddedOrUpdatedArrayLength >= 0) {
				List<AdMacro> AddedOrUpdatedArrayItems = new List<AdMacro>();
				for(int i = 0; i < AddedOrUpdatedArrayLength; ++i) {
					// The cast throws InvalidCastException if ReadMacro returns another macro
					// type.
					AddedOrUpdatedArrayItems.Add((AdMacro)MessageUtil.ReadMacro(buffer));
				}
				this.AddedOrUpdatedArray = AddedOrUpdatedArrayItems.ToArray();
			}
			 int RemovedArrayLength = MessageUtil.ReadInt32(buffer);
			 // The same check applies independently to the removed array.
			 if(RemovedArrayLength >= 0) {
				List<int> RemovedArrayItems = new List<int>();
				for(int i = 0; i < RemovedArrayLength; ++i) {
					// Reads Int32 to match WriteInt32 in WriteImpl.
					RemovedArrayItems.Add(MessageUtil.ReadInt32(buffer));
				}
				this.RemovedArray = RemovedArrayItems.ToArray();
			}
        }

        public override bool Equals(object obj)
        {
            GcAdUpdatedList o = obj as GcAdUpdatedList;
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
            builder.Append("GcAdUpdatedList [");
            builder.Append("AddedOrUpdatedArray = ");
            // Appending an array shows its type name, not its contents.
            builder.Append(AddedOrUpdatedArray);
            builder.Append(", ");
            builder.Append("RemovedArray = ");
            builder.Append(RemovedArray);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
