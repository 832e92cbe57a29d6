/*
 * Sends CurrentTitle followed by a length-prefixed int array, TitleList, as message 177. WriteImpl
 * puts the int, then the count, then each element, and ReadImpl reads them in the same order, so
 * the two methods must change together.
 */
namespace Message { 
	using System;
	using System.Text;
	using Rudp;

public class GcTitleInfo : AbstractNetMessage {
	public GcTitleInfo() {}

	public GcTitleInfo(int CurrentTitle, int[] TitleList){
		this.CurrentTitle = CurrentTitle;
		this.TitleList = TitleList;
	}

	public int CurrentTitle { get; set; }
	public int[] TitleList { get; set; }

	/// <summary>
	/// Same number as Type; keep both in step with MessageFactory's case 177.
	/// </summary>
	public const short MsgType = 177;

	public override short Type { get { return 177; } }

	public override string TypeName { get { return "GC_TITLE_INFO"; } }

	protected override AbstractMacro NewLocal ( short type ) {
		throw new ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer) {
		MessageUtil.WriteInt32(buffer, CurrentTitle);
		// A null array is written as the NEG_INT_ONE count with no elements after it. An empty
		// array writes 0, so the reader can tell the two apart.
		if(TitleList == null){
			MessageUtil.WriteInt32(buffer, MessageUtil.NEG_INT_ONE);
		} else {
			MessageUtil.WriteInt32(buffer, TitleList.Length);
			// Example: CurrentTitle 4 with TitleList {3, 7} writes 4, 2, 3, 7.
			foreach(int v in TitleList){
				MessageUtil.WriteInt32(buffer,v);
			}
		}
	}

	public override void ReadImpl(RudpBuffer buffer) {
		CurrentTitle = MessageUtil.ReadInt32(buffer);
		int TitleList_Length = MessageUtil.ReadInt32(buffer);
		// A negative count allocates nothing and leaves TitleList as it was, which is null on a
		// fresh instance. A count of 0 yields an empty array.
		if(TitleList_Length >= 0){
			TitleList = new int[TitleList_Length];
			for(int i=0;i<TitleList_Length;i++){
				TitleList[i] = MessageUtil.ReadInt32(buffer);
			}
		}
	}

	public override bool Equals(object obj) {
		GcTitleInfo rhs = obj as GcTitleInfo;
		if (rhs == null) {
			return false; 
		} 
		bool eq = new EqualsBuilder()
		.IsEquals;
		return eq; 
	} 

	public override int GetHashCode(){ 
		return new HashCodeBuilder().HashCode; 
	} 

	public override string ToString() {
		StringBuilder builder =  new StringBuilder();
		builder.Append("GcTitleInfo [");
		builder.Append("CurrentTitle = ");
		builder.Append(CurrentTitle);
		builder.Append(", ");
		builder.Append("TitleList = ");
		builder.Append(TitleList);
		builder.Append("]");
		return builder.ToString();
	}

}

}
