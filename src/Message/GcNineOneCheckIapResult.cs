/*
 * Carries a single byte ErrorCode and moves it to and from a RudpBuffer as one byte, so its values
 * run from 0 to 255.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcNineOneCheckIapResult : AbstractNetMessage
{

	public GcNineOneCheckIapResult()
	{
	}

	public GcNineOneCheckIapResult(byte ErrorCode)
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
			return 410;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_NINE_ONE_CHECK_IAP_RESULT";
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
		// The single byte is the whole payload, which ReadImpl reads back with one ReadByte.
		MessageUtil.WriteByte(buffer, ErrorCode);

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		ErrorCode = MessageUtil.ReadByte(buffer); 
	}

	public override bool Equals(object obj)
	{
		GcNineOneCheckIapResult o = obj as GcNineOneCheckIapResult;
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
		sb.Append("GcNineOneCheckIapResult [");
		sb.Append("ErrorCode = ");
		sb.Append(ErrorCode);
		sb.Append("]");
		return sb.ToString();
	}

}
}
