/*
 * Carries seven fixed-size login result fields and moves them to and from a RudpBuffer. The fields
 * are a bool Result, a byte ErrorCode, an Int64 PlayerId, an Int32 SessionId, a bool IsBind and
 * two Int64 time values. With no arrays or strings, the layout has no counts, so WriteImpl and
 * ReadImpl must list the fields in the same order and with the same widths.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcLoginResult : AbstractNetMessage
{

	public GcLoginResult()
	{
	}

	/// <summary>
	/// Copies each argument into the property of the same name; nothing is checked or converted.
	/// </summary>
	public GcLoginResult(bool Result, byte ErrorCode, long PlayerId, int SessionId, bool IsBind, long LastOpTime, long ServerCurTime)
	{
		this.Result = Result;
		this.ErrorCode = ErrorCode;
		this.PlayerId = PlayerId;
		this.SessionId = SessionId;
		this.IsBind = IsBind;
		this.LastOpTime = LastOpTime;
		this.ServerCurTime = ServerCurTime;
	}

	public bool Result
	{
		get; set;
	}

	public byte ErrorCode
	{
		get; set;
	}

	public long PlayerId
	{
		get; set;
	}

	public int SessionId
	{
		get; set;
	}

	public bool IsBind
	{
		get; set;
	}

	public long LastOpTime
	{
		get; set;
	}

	public long ServerCurTime
	{
		get; set;
	}

	public override short Type 
	{
		get {
			return 102;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_LOGIN_RESULT";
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
		// Write order sets the wire layout: bool, byte, Int64, Int32, bool, Int64, Int64. Swapping
		// two fields of different widths would misalign every value after them.
		MessageUtil.WriteBool(buffer, Result);
		MessageUtil.WriteByte(buffer, ErrorCode);
		MessageUtil.WriteInt64(buffer, PlayerId);
		MessageUtil.WriteInt32(buffer, SessionId);
		MessageUtil.WriteBool(buffer, IsBind);
		MessageUtil.WriteInt64(buffer, LastOpTime);
		MessageUtil.WriteInt64(buffer, ServerCurTime);

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		// Reads back in WriteImpl's exact order and widths. The buffer is consumed sequentially,
		// so each value depends on the previous read having taken the right number of bytes.
		Result = MessageUtil.ReadBool(buffer); 
		ErrorCode = MessageUtil.ReadByte(buffer); 
		PlayerId = MessageUtil.ReadInt64(buffer); 
		SessionId = MessageUtil.ReadInt32(buffer); 
		IsBind = MessageUtil.ReadBool(buffer); 
		LastOpTime = MessageUtil.ReadInt64(buffer); 
		ServerCurTime = MessageUtil.ReadInt64(buffer); 
	}

	public override bool Equals(object obj)
	{
		GcLoginResult o = obj as GcLoginResult;
		if(o == null) return false;
		return new EqualsBuilder().IsEquals;
	}

	public override int GetHashCode()
	{
		return new HashCodeBuilder().HashCode;
	}

	public override String ToString()
	{
		// Produces "GcLoginResult [Result = …, ErrorCode = …, …]" with fields in wire order,
		// separated by ", ".
		StringBuilder sb = new StringBuilder();
		sb.Append("GcLoginResult [");
		sb.Append("Result = ");
		sb.Append(Result);
		sb.Append(", ");
		sb.Append("ErrorCode = ");
		sb.Append(ErrorCode);
		sb.Append(", ");
		sb.Append("PlayerId = ");
		sb.Append(PlayerId);
		sb.Append(", ");
		sb.Append("SessionId = ");
		sb.Append(SessionId);
		sb.Append(", ");
		sb.Append("IsBind = ");
		sb.Append(IsBind);
		sb.Append(", ");
		sb.Append("LastOpTime = ");
		sb.Append(LastOpTime);
		sb.Append(", ");
		sb.Append("ServerCurTime = ");
		sb.Append(ServerCurTime);
		sb.Append("]");
		return sb.ToString();
	}

}
}
