/*
 * Carries a single byte ErrorCode and moves it to and from a RudpBuffer as one byte, so its values
 * range from 0 to 255.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcLaohuCheckIapResult : AbstractNetMessage
{

	public GcLaohuCheckIapResult()
	{
	}

	public GcLaohuCheckIapResult(byte ErrorCode)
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
			return 416;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_LAOHU_CHECK_IAP_RESULT";
		}
	}

	/// <summary>
	/// Throws ArgumentException for any type value, since this message defines no local macro
	/// classes.
	/// </summary>
	protected override AbstractMacro NewLocal(short type)
	{
		throw new System.ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer)
	{
		// The entire payload is this single byte, matched by the lone ReadByte in ReadImpl.
		MessageUtil.WriteByte(buffer, ErrorCode);

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		ErrorCode = MessageUtil.ReadByte(buffer); 
	}

	public override bool Equals(object obj)
	{
		GcLaohuCheckIapResult o = obj as GcLaohuCheckIapResult;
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
		sb.Append("GcLaohuCheckIapResult [");
		sb.Append("ErrorCode = ");
		sb.Append(ErrorCode);
		sb.Append("]");
		return sb.ToString();
	}

}
}
