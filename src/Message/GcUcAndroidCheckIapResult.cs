/*
 * Carries one byte, ErrorCode, as message type 408, written and read with MessageUtil's byte
 * calls. MessageFactory creates it for code 408 through the empty constructor, and ReadImpl then
 * fills the field.
 */
namespace Message { 
	using System;
	using System.Text;
	using Rudp;

public class GcUcAndroidCheckIapResult : AbstractNetMessage {
	public GcUcAndroidCheckIapResult() {}

	public GcUcAndroidCheckIapResult(byte ErrorCode){
		this.ErrorCode = ErrorCode;
	}

	public byte ErrorCode { get; set; }

	/// <summary>
	/// Must match case 408 in MessageFactory.NewMessage.
	/// </summary>
	public override short Type { get { return 408; } }

	public override string TypeName { get { return "GC_UC_ANDROID_CHECK_IAP_RESULT"; } }

	protected override AbstractMacro NewLocal ( short type ) {
		// There are no nested macro types here, so every call throws and names the type in the
		// message.
		throw new ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer) {
		MessageUtil.WriteByte(buffer, ErrorCode);
	}

	public override void ReadImpl(RudpBuffer buffer) {
		ErrorCode = MessageUtil.ReadByte(buffer);
	}

	public override bool Equals(object obj) {
		GcUcAndroidCheckIapResult rhs = obj as GcUcAndroidCheckIapResult;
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
		builder.Append("GcUcAndroidCheckIapResult [");
		builder.Append("ErrorCode = ");
		builder.Append(ErrorCode);
		builder.Append("]");
		return builder.ToString();
	}

}

}
