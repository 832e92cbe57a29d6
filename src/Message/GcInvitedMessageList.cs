/*
 * Carries one array of InvitedMessageMacro items and moves it to and from a RudpBuffer. On the
 * wire it is an Int32 count followed by each macro, with -1 standing for a null array; WriteImpl
 * and ReadImpl must keep that layout in step.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcInvitedMessageList : AbstractNetMessage
{

	public GcInvitedMessageList()
	{
	}

	public GcInvitedMessageList(InvitedMessageMacro[] MessageList)
	{
		this.MessageList = MessageList;
	}

	public InvitedMessageMacro[] MessageList
	{
		get; set;
	}

	public override short Type 
	{
		get {
			return 323;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_INVITED_MESSAGE_LIST";
		}
	}

	/// <summary>
	/// Throws ArgumentException for every type value, because this message defines no local macro
	/// classes.
	/// </summary>
	protected override AbstractMacro NewLocal(short type)
	{
		throw new System.ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer)
	{
		// Null writes only -1 and no items; an empty array writes 0, so the reader can tell the
		// two apart.
		if(MessageList == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, MessageList.Length);
			foreach(InvitedMessageMacro MessageListItem in MessageList) {
				MessageUtil.WriteMacro (buffer, MessageListItem);
			}
		}

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		int MessageListLength = MessageUtil.ReadInt32(buffer);
		// Any negative count leaves MessageList as it was (null on a new instance). A count of 2
		// allocates two slots and reads two macros, each cast to InvitedMessageMacro.
		if(MessageListLength >= 0) {
			MessageList = new InvitedMessageMacro[MessageListLength];
			for(int MessageListIndex = 0; MessageListIndex < MessageList.Length; ++MessageListIndex) {
				MessageList[MessageListIndex] = (InvitedMessageMacro)MessageUtil.ReadMacro(buffer);
			}
		}
	}

	public override bool Equals(object obj)
	{
		GcInvitedMessageList o = obj as GcInvitedMessageList;
		if(o == null) return false;
		return new EqualsBuilder().IsEquals;
	}

	public override int GetHashCode()
	{
		return new HashCodeBuilder().HashCode;
	}

	public override String ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("GcInvitedMessageList [");
		sb.Append("MessageList = ");
		sb.Append(MessageList);
		sb.Append("]");
		return sb.ToString();
	}

}
}
