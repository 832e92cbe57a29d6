/*
 * Carries one array of InvitedPlayerMacro items and serializes it to and from a RudpBuffer. The
 * array is written as an Int32 count plus that many macros, and -1 marks null; ReadImpl reverses
 * the same layout.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcInvitedPlayerListResult : AbstractNetMessage
{

	public GcInvitedPlayerListResult()
	{
	}

	public GcInvitedPlayerListResult(InvitedPlayerMacro[] InvitedPlayerList)
	{
		this.InvitedPlayerList = InvitedPlayerList;
	}

	public InvitedPlayerMacro[] InvitedPlayerList
	{
		get; set;
	}

	public override short Type 
	{
		get {
			return 330;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_INVITED_PLAYER_LIST_RESULT";
		}
	}

	/// <summary>
	/// Throws ArgumentException whatever type is passed; for example, type 4 yields "local 4's
	/// class does not exist".
	/// </summary>
	protected override AbstractMacro NewLocal(short type)
	{
		throw new System.ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer)
	{
		// A null list is sent as a single -1 count, while an empty list sends 0. ReadImpl restores
		// these as null and as an empty array.
		if(InvitedPlayerList == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, InvitedPlayerList.Length);
			foreach(InvitedPlayerMacro InvitedPlayerListItem in InvitedPlayerList) {
				MessageUtil.WriteMacro (buffer, InvitedPlayerListItem);
			}
		}

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		int InvitedPlayerListLength = MessageUtil.ReadInt32(buffer);
		// A negative count skips the block and leaves InvitedPlayerList untouched. A non-negative
		// count sizes the array, and the loop reads exactly that many macros, casting each to
		// InvitedPlayerMacro.
		if(InvitedPlayerListLength >= 0) {
			InvitedPlayerList = new InvitedPlayerMacro[InvitedPlayerListLength];
			for(int InvitedPlayerListIndex = 0; InvitedPlayerListIndex < InvitedPlayerList.Length; ++InvitedPlayerListIndex) {
				InvitedPlayerList[InvitedPlayerListIndex] = (InvitedPlayerMacro)MessageUtil.ReadMacro(buffer);
			}
		}
	}

	public override bool Equals(object obj)
	{
		GcInvitedPlayerListResult o = obj as GcInvitedPlayerListResult;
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
		sb.Append("GcInvitedPlayerListResult [");
		sb.Append("InvitedPlayerList = ");
		sb.Append(InvitedPlayerList);
		sb.Append("]");
		return sb.ToString();
	}

}
}
