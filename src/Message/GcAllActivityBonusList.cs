/*
 * Network message with a single array of ActivityBonusMacro values, under a fixed type code and
 * name. WriteImpl sends a 32-bit count and then each macro, using -1 for a null array. ReadImpl
 * reads the count and that many macros. A negative count leaves the array property unset.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class GcAllActivityBonusList : AbstractNetMessage
    {
        public GcAllActivityBonusList()
        {
        }

		public GcAllActivityBonusList(ActivityBonusMacro[] BonusArray)
		{
			this.BonusArray = BonusArray;
		}

		public ActivityBonusMacro[] BonusArray	{ get; set; }

        public override short Type
        {
            get { return 854; }
        }

        public override string TypeName
        {
            get { return "GC_ALL_ACTIVITY_BONUS_LIST"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			// -1 keeps null apart from an empty array, which writes 0 and reads back as empty.
			if(this.BonusArray == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.BonusArray.Length);
				foreach(ActivityBonusMacro elem in this.BonusArray) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			 int BonusArrayLength = MessageUtil.ReadInt32(buffer);
			 // A negative count skips reading, so BonusArray keeps its prior value, null on a new
			 // instance. A count of 3 reads three macros.
			 if(BonusArrayLength >= 0) {
				List<ActivityBonusMacro> BonusArrayItems = new List<ActivityBonusMacro>();
				for(int i = 0; i < BonusArrayLength; ++i) {
					// The cast throws InvalidCastException if the macro read back has another
					// type.
					BonusArrayItems.Add((ActivityBonusMacro)MessageUtil.ReadMacro(buffer));
				}
				this.BonusArray = BonusArrayItems.ToArray();
			}
        }

        public override bool Equals(object obj)
        {
            GcAllActivityBonusList o = obj as GcAllActivityBonusList;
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
            builder.Append("GcAllActivityBonusList [");
            builder.Append("BonusArray = ");
            // Appending an array shows its type name, not its elements; null appends nothing.
            builder.Append(BonusArray);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
