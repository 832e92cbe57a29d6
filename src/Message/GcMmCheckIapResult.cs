/*
 * Carries a single byte ErrorCode and moves it to and from a RudpBuffer as one byte, giving a
 * value range of 0 to 255.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcMmCheckIapResult : AbstractNetMessage
{

	public GcMmCheckIapResult()
	{
	}

	public GcMmCheckIapResult(byte ErrorCode)
	{
		this.ErrorCode = ErrorCode;
	}

	public byte ErrorCode
	{
		get; set;
	}

	public override short Type 
	{
		get {
			return 429;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_MM_CHECK_IAP_RESULT";
		}
	}

	/// <summary>
	/// Throws ArgumentException for any type value, because this message defines no local macro
	/// classes.
	/// </summary>
	protected override AbstractMacro NewLocal(short type)
	{
		throw new System.ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer)
	{
		// The payload is this single byte, and ReadImpl reads it back with one ReadByte.
		MessageUtil.WriteByte(buffer, ErrorCode);

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		ErrorCode = MessageUtil.ReadByte(buffer); 
	}

	public override bool Equals(object obj)
	{
		GcMmCheckIapResult o = obj as GcMmCheckIapResult;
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
		sb.Append("GcMmCheckIapResult [");
		sb.Append("ErrorCode = ");
		sb.Append(ErrorCode);
		sb.Append("]");
		return sb.ToString();
	}

}
}
