/*
 * Network message holding one array of AdMacro values under a fixed type code and name. WriteImpl
 * writes a 32-bit count, or -1 for null, then each macro. ReadImpl reads the count back and then
 * that many macros.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class GcAllAdList : AbstractNetMessage
    {
        public GcAllAdList()
        {
        }

		public GcAllAdList(AdMacro[] AdArray)
		{
			this.AdArray = AdArray;
		}

		public AdMacro[] AdArray	{ get; set; }

        public override short Type
        {
            get { return 901; }
        }

        public override string TypeName
        {
            get { return "GC_ALL_AD_LIST"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			// -1 keeps a null array apart from an empty one, which writes 0.
			if(this.AdArray == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.AdArray.Length);
				foreach(AdMacro elem in this.AdArray) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			 int AdArrayLength = MessageUtil.ReadInt32(buffer);
			 // A negative count leaves AdArray as it was, null on a new instance.
			 if(AdArrayLength >= 0) {
				List<AdMacro> AdArrayItems = new List<AdMacro>();
				for(int i = 0; i < AdArrayLength; ++i) {
					// The cast throws InvalidCastException if another macro type is read.
					AdArrayItems.Add((AdMacro)MessageUtil.ReadMacro(buffer));
				}
				this.AdArray = AdArrayItems.ToArray();
			}
        }

        public override bool Equals(object obj)
        {
            GcAllAdList o = obj as GcAllAdList;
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
            builder.Append("GcAllAdList [");
            builder.Append("AdArray = ");
            // Appending an array shows its type name, not its elements.
            builder.Append(AdArray);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
