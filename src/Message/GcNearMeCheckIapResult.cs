/*
 * Carries a byte ErrorCode followed by a string IapCallbackUrl, and moves both to and from a
 * RudpBuffer in that order. The string's encoding and any length prefix are left to
 * MessageUtil.WriteString and ReadString, which must match each other.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcNearMeCheckIapResult : AbstractNetMessage
{

	public GcNearMeCheckIapResult()
	{
	}

	public GcNearMeCheckIapResult(byte ErrorCode, String IapCallbackUrl)
	{
		this.ErrorCode = ErrorCode;
		this.IapCallbackUrl = IapCallbackUrl;
	}

	public byte ErrorCode
	{
		get; set;
	}

	public String IapCallbackUrl
	{
		get; set;
	}

	public override short Type 
	{
		get {
			return 426;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_NEAR_ME_CHECK_IAP_RESULT";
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
		// ErrorCode is written before IapCallbackUrl, and ReadImpl must read them in that same
		// order.
		MessageUtil.WriteByte(buffer, ErrorCode);
		MessageUtil.WriteString(buffer, IapCallbackUrl);

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		ErrorCode = MessageUtil.ReadByte(buffer); 
		IapCallbackUrl = MessageUtil.ReadString(buffer); 
	}

	public override bool Equals(object obj)
	{
		GcNearMeCheckIapResult o = obj as GcNearMeCheckIapResult;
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
		sb.Append("GcNearMeCheckIapResult [");
		sb.Append("ErrorCode = ");
		sb.Append(ErrorCode);
		sb.Append(", ");
		sb.Append("IapCallbackUrl = ");
		sb.Append(IapCallbackUrl);
		sb.Append("]");
		return sb.ToString();
	}

}
}
