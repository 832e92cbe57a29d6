/*
 * Carries one array of RecordEquipmentInfoMacro items and moves it to and from a RudpBuffer. The
 * array is written as an Int32 count followed by each macro, with -1 standing for a null array,
 * and both directions share this layout.
 */
using Rudp;
using System.Text;
using System;

namespace Message {


public class GcNewEquipmentList : AbstractNetMessage
{

	public GcNewEquipmentList()
	{
	}

	public GcNewEquipmentList(RecordEquipmentInfoMacro[] EquipmentInfo)
	{
		this.EquipmentInfo = EquipmentInfo;
	}

	public RecordEquipmentInfoMacro[] EquipmentInfo
	{
		get; set;
	}

	public override short Type 
	{
		get {
			return 210;
		}
	}

	public override string TypeName 
	{
		get {
			return "GC_NEW_EQUIPMENT_LIST";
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
		// Null is written as a bare -1, while an empty array writes 0; this keeps the two cases
		// distinct after reading.
		if(EquipmentInfo == null) {
			MessageUtil.WriteInt32 (buffer, -1);
		}
		else {
			MessageUtil.WriteInt32 (buffer, EquipmentInfo.Length);
			foreach(RecordEquipmentInfoMacro EquipmentInfoItem in EquipmentInfo) {
				MessageUtil.WriteMacro (buffer, EquipmentInfoItem);
			}
		}

	}

	public override void ReadImpl(RudpBuffer buffer)
	{
		int EquipmentInfoLength = MessageUtil.ReadInt32(buffer);
		// A negative count leaves EquipmentInfo unchanged (null on a new instance). A count of 5
		// allocates five slots and reads five macros, each cast to RecordEquipmentInfoMacro.
		if(EquipmentInfoLength >= 0) {
			EquipmentInfo = new RecordEquipmentInfoMacro[EquipmentInfoLength];
			for(int EquipmentInfoIndex = 0; EquipmentInfoIndex < EquipmentInfo.Length; ++EquipmentInfoIndex) {
				EquipmentInfo[EquipmentInfoIndex] = (RecordEquipmentInfoMacro)MessageUtil.ReadMacro(buffer);
			}
		}
	}

	public override bool Equals(object obj)
	{
		GcNewEquipmentList o = obj as GcNewEquipmentList;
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
		sb.Append("GcNewEquipmentList [");
		sb.Append("EquipmentInfo = ");
		sb.Append(EquipmentInfo);
		sb.Append("]");
		return sb.ToString();
	}

}
}
