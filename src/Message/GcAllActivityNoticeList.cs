/*
 * Network message holding one array of ActivityNoticeMacro values under a fixed type code and
 * name. WriteImpl writes a 32-bit count followed by each element through MessageUtil.WriteMacro,
 * with -1 for null. ReadImpl mirrors this, rebuilding the array only when the count is zero or
 * more.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class GcAllActivityNoticeList : AbstractNetMessage
    {
        public GcAllActivityNoticeList()
        {
        }

		public GcAllActivityNoticeList(ActivityNoticeMacro[] NoticeArray)
		{
			this.NoticeArray = NoticeArray;
		}

		public ActivityNoticeMacro[] NoticeArray	{ get; set; }

        public override short Type
        {
            get { return 801; }
        }

        public override string TypeName
        {
            get { return "GC_ALL_ACTIVITY_NOTICE_LIST"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			// -1 marks null; an empty array writes 0 so it reads back as empty, not null.
			if(this.NoticeArray == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.NoticeArray.Length);
				foreach(ActivityNoticeMacro elem in this.NoticeArray) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			 int NoticeArrayLength = MessageUtil.ReadInt32(buffer);
			 // A negative count leaves NoticeArray as it was, null on a fresh instance; count 0
			 // gives an empty array.
			 if(NoticeArrayLength >= 0) {
				List<ActivityNoticeMacro> NoticeArrayItems = new List<ActivityNoticeMacro>();
				for(int i = 0; i < NoticeArrayLength; ++i) {
					// The cast throws InvalidCastException if a different macro type comes back.
					NoticeArrayItems.Add((ActivityNoticeMacro)MessageUtil.ReadMacro(buffer));
				}
				this.NoticeArray = NoticeArrayItems.ToArray();
			}
        }

        public override bool Equals(object obj)
        {
            GcAllActivityNoticeList o = obj as GcAllActivityNoticeList;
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
            builder.Append("GcAllActivityNoticeList [");
            builder.Append("NoticeArray = ");
            // Appending an array shows its type name, not its elements.
            builder.Append(NoticeArray);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
