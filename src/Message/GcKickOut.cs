/*
 * Carries a single short, CgMessageId, and moves it to and from a RudpBuffer as one Int16 with no
 * length prefix.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcKickOut : AbstractNetMessage
{

	public GcKickOut()
	{
	}

	public GcKickOut(short CgMessageId)
	{
		this.CgMessageId = CgMessageId;
	}

	public short CgMessageId
	{
		get; set;
	}

	public override short Type 
	{
		get {
			return 126;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_KICK_OUT";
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
		// The whole payload is this one Int16, so ReadImpl reads exactly one Int16 back.
		MessageUtil.WriteInt16(buffer, CgMessageId);

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		CgMessageId = MessageUtil.ReadInt16(buffer); 
	}

	public override bool Equals(object obj)
	{
		GcKickOut o = obj as GcKickOut;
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
		sb.Append("GcKickOut [");
		sb.Append("CgMessageId = ");
		sb.Append(CgMessageId);
		sb.Append("]");
		return sb.ToString();
	}

}
}
