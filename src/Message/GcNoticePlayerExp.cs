/*
 * Carries one PlayerSelfInfoMacro and moves it to and from a RudpBuffer through MessageUtil's
 * macro write and read. The message adds no fields or counts of its own around that macro.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcNoticePlayerExp : AbstractNetMessage
{

	public GcNoticePlayerExp()
	{
	}

	public GcNoticePlayerExp(PlayerSelfInfoMacro SelfInfo)
	{
		this.SelfInfo = SelfInfo;
	}

	public PlayerSelfInfoMacro SelfInfo
	{
		get; set;
	}

	public override short Type 
	{
		get {
			return 150;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_NOTICE_PLAYER_EXP";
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
		MessageUtil.WriteMacro(buffer, SelfInfo);

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		// The macro read is cast to PlayerSelfInfoMacro, so a non-null macro of any other type
		// raises InvalidCastException.
		SelfInfo = (PlayerSelfInfoMacro)MessageUtil.ReadMacro(buffer); 
	}

	public override bool Equals(object obj)
	{
		GcNoticePlayerExp o = obj as GcNoticePlayerExp;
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
		sb.Append("GcNoticePlayerExp [");
		sb.Append("SelfInfo = ");
		sb.Append(SelfInfo);
		sb.Append("]");
		return sb.ToString();
	}

}
}
