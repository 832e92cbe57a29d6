/*
 * Reports quest changes as message type 602: an array of added or updated QuestMacro entries and
 * an array of removed int values. Both arrays use the same length-prefixed layout, with -1 for
 * null. WriteImpl and ReadImpl handle AddedOrUpdatedList first and RemovedList second. Equals
 * checks the class and then passes both arrays to EqualsBuilder.ArrayEquals.
 */
using System;
using System.Text;

namespace Message {
  public class GcQuestUpdatedList : AbstractNetMessage
  {
		public GcQuestUpdatedList() {}
    public GcQuestUpdatedList(QuestMacro[] AddedOrUpdatedList, int[] RemovedList)
    {
      this.AddedOrUpdatedList = AddedOrUpdatedList;
      this.RemovedList = RemovedList;
    }

    public QuestMacro[] AddedOrUpdatedList { get; set; }

    public int[] RemovedList { get; set; }

    public override short Type {
        get { return 602; }
    }

    public override string TypeName {
        get { return "GC_QUEST_UPDATED_LIST"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      
// Null becomes -1 with no elements. Example: two quests and a null RemovedList write 2, quest,
// quest, -1.
if (AddedOrUpdatedList == null) {
        MessageUtil.WriteInt32(buffer, -1);
      } else {
        MessageUtil.WriteInt32(buffer, AddedOrUpdatedList.Length);
        foreach (QuestMacro _AddedOrUpdatedList in AddedOrUpdatedList) {
          MessageUtil.WriteMacro(buffer, _AddedOrUpdatedList);
        }
      }
      
// Removed entries are plain Int32 values rather than macros, each written right after the count.
if (RemovedList == null) {
        MessageUtil.WriteInt32(buffer, -1);
      } else {
        MessageUtil.WriteInt32(buffer, RemovedList.Length);
        foreach (int _RemovedList in RemovedList) {
          MessageUtil.WriteInt32(buffer, _RemovedList);
        }
      }
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      
int AddedOrUpdatedListLength = MessageUtil.ReadInt32(buffer);
      // A negative count leaves AddedOrUpdatedList unchanged, which is null on a new instance; 0
      // yields an empty array.
      if (AddedOrUpdatedListLength >= 0) {
         this.AddedOrUpdatedList = new QuestMacro[AddedOrUpdatedListLength];
        for (int i = 0; i < AddedOrUpdatedListLength; ++i) {
          // The cast throws InvalidCastException if ReadMacro returns a different macro class.
          this.AddedOrUpdatedList[i] = (QuestMacro) MessageUtil.ReadMacro(buffer);
        }
      }
      
int RemovedListLength = MessageUtil.ReadInt32(buffer);
      // This count is read only after every quest macro has been consumed, because on the wire it
      // follows them.
      if (RemovedListLength >= 0) {
         this.RemovedList = new int[RemovedListLength];
        for (int i = 0; i < RemovedListLength; ++i) {
          this.RemovedList[i] = MessageUtil.ReadInt32(buffer);
        }
      }
    }

    public override bool Equals(System.Object obj)
    {
      GcQuestUpdatedList other = obj as GcQuestUpdatedList;
			// Returns false for null or another class before the arrays are compared.
			if (other == null) {
				return false;
			}
      bool isEquals = new EqualsBuilder()
        .IsEquals
        && EqualsBuilder.ArrayEquals(this.AddedOrUpdatedList, other.AddedOrUpdatedList)
        && EqualsBuilder.ArrayEquals(this.RemovedList, other.RemovedList);
      
      return isEquals;
    }

    public override int GetHashCode()
    {
      return new HashCodeBuilder()
        .HashCode;
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("GcQuestUpdatedList [");		
			sb.Append("AddedOrUpdatedList = ");
			sb.Append(this.AddedOrUpdatedList);
      sb.Append(", ");
			sb.Append("RemovedList = ");
			sb.Append(this.RemovedList);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
