/*
 * Carries one string, Notification, as message type 502. WriteImpl and ReadImpl move it through
 * MessageUtil's string calls, so a reader gets back the text the writer set. MessageFactory builds
 * this class for code 502 with the empty constructor, and ReadImpl then fills the property.
 */
namespace Message { 
	using System;
	using System.Text;
	using Rudp;

public class GcSimpleNotification : AbstractNetMessage {
	public GcSimpleNotification() {}

	public GcSimpleNotification(string Notification){
		this.Notification = Notification;
	}

	public string Notification { get; set; }

	/// <summary>
	/// Must stay equal to case 502 in MessageFactory.NewMessage, which creates this class when that
	/// code is given.
	/// </summary>
	public override short Type { get { return 502; } }

	public override string TypeName { get { return "GC_SIMPLE_NOTIFICATION"; } }

	protected override AbstractMacro NewLocal ( short type ) {
		// This message has no nested macro types, so any type code that reaches here throws; for
		// example 7 gives "local 7's class does not exist".
		throw new ArgumentException("local " + type + "'s class does not exist");
	}

	public override void WriteImpl(RudpBuffer buffer) {
		MessageUtil.WriteString(buffer, Notification);
	}

	public override void ReadImpl(RudpBuffer buffer) {
		Notification = MessageUtil.ReadString(buffer);
	}

	public override bool Equals(object obj) {
		GcSimpleNotification rhs = obj as GcSimpleNotification;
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
		builder.Append("GcSimpleNotification [");
		builder.Append("Notification = ");
		builder.Append(Notification);
		builder.Append("]");
		return builder.ToString();
	}

}

}
