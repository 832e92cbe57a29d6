/*
 * Carries two arrays and moves them to and from a RudpBuffer. AddedOrUpdatedArray holds
 * NoticeMacro items and RemovedArray holds plain ints. Each array is written as an Int32 count
 * with -1 meaning null, then its items: macros through WriteMacro, ints as raw Int32 values. The
 * macro array always comes first, and ReadImpl must read the arrays in that same order.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcNoticeUpdatedList : AbstractNetMessage
{

	public GcNoticeUpdatedList()
	{
	}

	public GcNoticeUpdatedList(NoticeMacro[] AddedOrUpdatedArray, int[] RemovedArray)
	{
		this.AddedOrUpdatedArray = AddedOrUpdatedArray;
		this.RemovedArray = RemovedArray;
	}

	public NoticeMacro[] AddedOrUpdatedArray
	{
		get; set;
	}

	public int[] RemovedArray
	{
		get; set;
	}

	public override short Type 
	{
		get {
			return 702;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_NOTICE_UPDATED_LIST";
		}
	}

	/// <summary>
	/// Throws ArgumentException for any type value; this message has no local macro classes.
	/// </summary>
	protected override AbstractMacro NewLocal(short type)
	{
		throw new System.ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer)
	{
		// A null array writes only -1 and an empty array writes 0. For example, no additions and
		// removals {4, 9} give the stream -1, 2, 4, 9.
		if(AddedOrUpdatedArray == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, AddedOrUpdatedArray.Length);
			foreach(NoticeMacro AddedOrUpdatedArrayItem in AddedOrUpdatedArray) {
				MessageUtil.WriteMacro (buffer, AddedOrUpdatedArrayItem);
			}
		}
		if(RemovedArray == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, RemovedArray.Length);
			// Removed entries are bare Int32 values, not macros, so ReadImpl reads them with
			// ReadInt32 rather than ReadMacro.
			foreach(int RemovedArrayItem in RemovedArray) {
				MessageUtil.WriteInt32 (buffer, RemovedArrayItem);
			}
		}

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		// A negative count leaves AddedOrUpdatedArray unchanged, and reading moves straight on to
		// the RemovedArray count.
		int AddedOrUpdatedArrayLength = MessageUtil.ReadInt32(buffer);
		if(AddedOrUpdatedArrayLength >= 0) {
			AddedOrUpdatedArray = new NoticeMacro[AddedOrUpdatedArrayLength];
			for(int AddedOrUpdatedArrayIndex = 0; AddedOrUpdatedArrayIndex < AddedOrUpdatedArray.Length; ++AddedOrUpdatedArrayIndex) {
				AddedOrUpdatedArray[AddedOrUpdatedArrayIndex] = (NoticeMacro)MessageUtil.ReadMacro(buffer);
			}
		}
		// With the stream -1, 2, 4, 9, this count is 2. RemovedArray becomes {4, 9}, and
		// AddedOrUpdatedArray stays null on a new instance.
		int RemovedArrayLength = MessageUtil.ReadInt32(buffer);
		if(RemovedArrayLength >= 0) {
			RemovedArray = new int[RemovedArrayLength];
			for(int RemovedArrayIndex = 0; RemovedArrayIndex < RemovedArray.Length; ++RemovedArrayIndex) {
				RemovedArray[RemovedArrayIndex] = MessageUtil.ReadInt32(buffer);
			}
		}
	}

	public override bool Equals(object obj)
	{
		// Any obj that is null or not a GcNoticeUpdatedList returns false here, before the
		// EqualsBuilder result is used.
		GcNoticeUpdatedList o = obj as GcNoticeUpdatedList;
		if(o == null) return false;
		return new EqualsBuilder().IsEquals;
	}

	public override int GetHashCode()
	{
		return new HashCodeBuilder().HashCode;
	}

	public override String ToString()
	{
		// Produces "GcNoticeUpdatedList [AddedOrUpdatedArray = …, RemovedArray = …]". A null array
		// appends nothing after its label.
		StringBuilder sb = new StringBuilder();
		sb.Append("GcNoticeUpdatedList [");
		sb.Append("AddedOrUpdatedArray = ");
		sb.Append(AddedOrUpdatedArray);
		sb.Append(", ");
		sb.Append("RemovedArray = ");
		sb.Append(RemovedArray);
		sb.Append("]");
		return sb.ToString();
	}

}
}
