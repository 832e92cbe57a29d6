/*
 * Sends an array of RecordResourceProducingMacro entries as message type 130, written as an Int32
 * count and then each macro, with -1 marking a null array. ReadImpl reverses that process. Equals
 * treats two null arrays as equal and otherwise compares them in order with SequenceEqual.
 */
using System;
using System.Linq;
using System.Text;

namespace Message {
  public class GcResourceInfo : AbstractNetMessage
  {
		public GcResourceInfo() {}
    public GcResourceInfo(RecordResourceProducingMacro[] ResourceProducingRecords)
    {
      this.ResourceProducingRecords = ResourceProducingRecords;
    }

    public RecordResourceProducingMacro[] ResourceProducingRecords { get; set; }

    public override short Type {
        get { return 130; }
    }

    public override string TypeName {
        get { return "GC_RESOURCE_INFO"; }
    }

    protected override AbstractMacro NewLocal(short type)
    {
      // Throws ArgumentException for whatever type is given.
      throw new ArgumentException("local " + type + "'s class does not exist");
    }

    public override void WriteImpl(Rudp.RudpBuffer buffer)
    {
      
// Null writes -1 alone; an array of two writes 2 and then both macros in index order.
if (ResourceProducingRecords == null) {
        MessageUtil.WriteInt32(buffer, -1);
      } else {
        MessageUtil.WriteInt32(buffer, ResourceProducingRecords.Length);
        foreach (RecordResourceProducingMacro _ResourceProducingRecords in ResourceProducingRecords) {
          MessageUtil.WriteMacro(buffer, _ResourceProducingRecords);
        }
      }
    }

    public override void ReadImpl(Rudp.RudpBuffer buffer)
    {
      
int ResourceProducingRecordsLength = MessageUtil.ReadInt32(buffer);
      // A negative count leaves ResourceProducingRecords untouched, null on a new instance.
      if (ResourceProducingRecordsLength >= 0) {
         this.ResourceProducingRecords = new RecordResourceProducingMacro[ResourceProducingRecordsLength];
        for (int i = 0; i < ResourceProducingRecordsLength; ++i) {
          // The cast throws InvalidCastException if the macro read is of another class.
          this.ResourceProducingRecords[i] = (RecordResourceProducingMacro) MessageUtil.ReadMacro(buffer);
        }
      }
    }

    public override bool Equals(System.Object obj)
    {
      GcResourceInfo other = obj as GcResourceInfo;
			if (other == null) {
				return false;
			}
      // Null on this side matches only null on the other side. Otherwise both arrays must be
      // non-null and hold equal elements in the same order, so {a, b} and {b, a} differ.
      bool isEquals = new EqualsBuilder()
        .IsEquals && (ResourceProducingRecords == null ? other.ResourceProducingRecords == null
          : other.ResourceProducingRecords != null && ResourceProducingRecords.SequenceEqual(other.ResourceProducingRecords));
      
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
      sb.Append("GcResourceInfo [");		
			sb.Append("ResourceProducingRecords = ");
			sb.Append(this.ResourceProducingRecords);
      sb.Append("]");
      
      return sb.ToString();
    }
  }
}
