/*
 * Network message for one activity id, an array of ranking entries and a separate SelfInfo entry,
 * under a fixed type code and name. Every field except the id is an ActivityPlayerRankingsMacro.
 * WriteImpl emits the 32-bit id, then the array as a count plus elements, then SelfInfo as a
 * single macro with no count prefix. ReadImpl reads the same three parts in that order. Because
 * SelfInfo has no prefix, ReadImpl reaches it only after consuming exactly the number of entries
 * the count named.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Message
{
    public class GcActivityPlayerRankings : AbstractNetMessage
    {
        public GcActivityPlayerRankings()
        {
        }

		public GcActivityPlayerRankings(int ActivityId, ActivityPlayerRankingsMacro[] Rankings, ActivityPlayerRankingsMacro SelfInfo)
		{
			this.ActivityId = ActivityId;
			this.Rankings = Rankings;
			this.SelfInfo = SelfInfo;
		}

		public int ActivityId	{ get; set; }

		public ActivityPlayerRankingsMacro[] Rankings	{ get; set; }

		public ActivityPlayerRankingsMacro SelfInfo	{ get; set; }

        public override short Type
        {
            get { return 174; }
        }

        public override string TypeName
        {
            get { return "GC_ACTIVITY_PLAYER_RANKINGS"; }
        }

        protected override AbstractMacro NewLocal(short type)
        {
            throw new ArgumentException("local " + type + "'s class does not exist");
        }

        public override void WriteImpl(Rudp.RudpBuffer buffer)
        {
			MessageUtil.WriteInt32(buffer, this.ActivityId);
			// -1 stands for a null Rankings array; an empty array writes 0.
			if(this.Rankings == null) {
				MessageUtil.WriteInt32(buffer, -1);
			} else {
				MessageUtil.WriteInt32(buffer, this.Rankings.Length);
				foreach(ActivityPlayerRankingsMacro elem in this.Rankings) {
					MessageUtil.WriteMacro(buffer, elem);
				}
			}
			// SelfInfo is written after the array and without a count, so it must stay last in
			// both methods unless ReadImpl changes alongside.
			MessageUtil.WriteMacro(buffer, this.SelfInfo);
        }

        public override void ReadImpl(Rudp.RudpBuffer buffer)
        {
			ActivityId = MessageUtil.ReadInt32(buffer);
			 int RankingsLength = MessageUtil.ReadInt32(buffer);
			 // A negative count leaves Rankings unchanged, and reading still continues to SelfInfo
			 // because the -1 takes the place of the whole array.
			 if(RankingsLength >= 0) {
				List<ActivityPlayerRankingsMacro> RankingsItems = new List<ActivityPlayerRankingsMacro>();
				for(int i = 0; i < RankingsLength; ++i) {
					// Each entry is cast, which throws InvalidCastException if another macro type
					// comes back.
					RankingsItems.Add((ActivityPlayerRankingsMacro)MessageUtil.ReadMacro(buffer));
				}
				this.Rankings = RankingsItems.ToArray();
			}
			// The same cast applies here; if ReadMacro returns null, the cast passes it through.
			SelfInfo = (ActivityPlayerRankingsMacro)MessageUtil.ReadMacro(buffer);
        }

        public override bool Equals(object obj)
        {
            GcActivityPlayerRankings o = obj as GcActivityPlayerRankings;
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
            builder.Append("GcActivityPlayerRankings [");
            builder.Append("ActivityId = ");
            builder.Append(ActivityId);
            builder.Append(", ");
            builder.Append("Rankings = ");
            // Appending an array shows its type name, not its entries.
            builder.Append(Rankings);
            builder.Append(", ");
            builder.Append("SelfInfo = ");
            builder.Append(SelfInfo);
            builder.Append("]");
            return builder.ToString();
        }
    }
}
