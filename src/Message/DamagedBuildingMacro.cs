/*
 * Carries a building's Uid and current hit points as a message macro. WriteImpl and ReadImpl move
 * the two ints through a Rudp buffer in the same order, Uid first. MacroType reports
 * DAMAGED_BUILDING_MACRO, the code MacroFactory maps back to this class.
 */
using System;

namespace Message
{
	/// <summary>
	/// 受损建筑
	/// </summary>
	public class DamagedBuildingMacro : AbstractMacro
	{
		/**
         * 受损建筑
         */
		public DamagedBuildingMacro ()
		{
		}
		
		/// <summary>
		/// Sets both properties as given; no range check is made, so a negative CurHp is kept
		/// unchanged.
		/// </summary>
		public DamagedBuildingMacro (int Uid, int CurHp)
		{
			this.Uid = Uid;
			this.CurHp = CurHp;
		}
		
		public int Uid {
			get;
			set;
		}
	
		public int CurHp {
			get;
			set;
		}
		
		public override short MacroType {
			get { return global::Message.MacroType.DAMAGED_BUILDING_MACRO; }
		}		

		protected override AbstractMacro NewLocal (short type)
		{
			// Throws for every type value, so this macro resolves no local type.
			throw new ArgumentException ("local " + type + "'s class does not exist");
		}

		public override void WriteImpl (Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt32 (buffer, Uid);
			MessageUtil.WriteInt32 (buffer, CurHp);
		}

		public override void ReadImpl (Rudp.RudpBuffer buffer)
		{
			// Reads in the order WriteImpl writes; swapping these two lines would put the hit
			// points into Uid.
			Uid = MessageUtil.ReadInt32 (buffer);
			CurHp = MessageUtil.ReadInt32 (buffer);
		}

		public override bool Equals (object obj)
		{
			DamagedBuildingMacro value = obj as DamagedBuildingMacro;
			if (value == null) {
				return false;
			}
			EqualsBuilder builder = new EqualsBuilder ();
			// True only for another DamagedBuildingMacro with the same Uid and CurHp while
			// builder.IsEquals holds; null or another type returns false at the check above.
			bool result = builder.IsEquals && Uid == value.Uid && CurHp == value.CurHp;
			return result;
		}

		public override int GetHashCode ()
		{
			HashCodeBuilder builder = new HashCodeBuilder ();
			return builder.HashCode;
		}

		public override String ToString ()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder ();
			buf.Append ("DamagedBuildingMacro [");
			buf.Append ("Uid = ");
			buf.Append (Uid);
			buf.Append (", ");
			buf.Append ("CurHp = ");
			buf.Append (CurHp);
			buf.Append ("]");
			return buf.ToString ();
		}
	}
}
