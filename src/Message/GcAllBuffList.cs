/*
 * Network message holding one array of BuffMacro values under a fixed type code and name.
 * WriteImpl emits a 32-bit count, -1 for null, followed by each macro through
 * MessageUtil.WriteMacro. ReadImpl reads the count and then that many macros, in the same order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class GcAllBuffList : AbstractNetMessage
    {
        public GcAllBuffList()
        {
        }

		public GcAllBuffList(BuffMacro[] BuffArray)
		{
			this.BuffArray = BuffArray;
		}

		public BuffMacro[] BuffArray	{ get; set; }

        public override short Type
        {
            get { return 1001; }
        }

        public override string TypeName
        {
            get { return "GC_ALL_BUFF_LIST"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			// -1 marks null; an empty array writes 0 and reads back as empty.
			if(this.BuffArray == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.BuffArray.Length);
				foreach(BuffMacro elem in this.BuffArray) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			 int BuffArrayLength = MessageUtil.ReadInt32(buffer);
			 // A negative count leaves BuffArray unchanged, null on a fresh instance; count 0
			 // yields an empty array.
			 if(BuffArrayLength >= 0) {
				List<BuffMacro> BuffArrayItems = new List<BuffMacro>();
				for(int i = 0; i < BuffArrayLength; ++i) {
					// The cast throws InvalidCastException if ReadMacro returns a different macro
					// type.
					BuffArrayItems.Add((BuffMacro)MessageUtil.ReadMacro(buffer));
				}
				this.BuffArray = BuffArrayItems.ToArray();
			}
        }

        public override bool Equals(object obj)
        {
            GcAllBuffList o = obj as GcAllBuffList;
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
            builder.Append("GcAllBuffList [");
            builder.Append("BuffArray = ");
            // Appending an array shows its type name, not its contents; null appends nothing.
            builder.Append(BuffArray);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
