/*
 * Records a building move as a Uid plus new x and z positions. It serializes the int and two
 * floats to and from a Rudp buffer in that order. MacroType returns MOVE_BUILDING_MACRO, which
 * MacroFactory maps back to this class.
 */
using System;

namespace Message
{
	/// <summary>
	/// 建筑移动
	/// </summary>
	public class MoveBuildingMacro : AbstractMacro
	{
		/**
         * 建筑移动
         */
		public MoveBuildingMacro ()
		{
		}
		
		public MoveBuildingMacro (int Uid, float Position_x, float Position_z)
		{
			this.Uid = Uid;
			this.Position_x = Position_x;
			this.Position_z = Position_z;
		}
		
		public int Uid {
			get;
			set;
		}
	
		/// <summary>
		/// Only x and z are stored; this macro has no y coordinate.
		/// </summary>
		public float Position_x {
			get;
			set;
		}
	
		public float Position_z {
			get;
			set;
		}
		
		public override short MacroType {
			get { return global::Message.MacroType.MOVE_BUILDING_MACRO; }
		}		

		protected override AbstractMacro NewLocal (short type)
		{
			// Throws for every type value, so this macro resolves no local type.
			throw new ArgumentException ("local " + type + "'s class does not exist");
		}

		public override void WriteImpl (Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt32 (buffer, Uid);
			// x is written before z and ReadImpl reads them in that order; reversing one side
			// alone would swap the two coordinates.
			MessageUtil.WriteFloat(buffer,Position_x);
			MessageUtil.WriteFloat(buffer,Position_z);
		}

		public override void ReadImpl (Rudp.RudpBuffer buffer)
		{
			Uid = MessageUtil.ReadInt32 (buffer);
			Position_x = MessageUtil.ReadFloat(buffer);
			Position_z = MessageUtil.ReadFloat(buffer);
		}

		public override bool Equals (object obj)
		{
			MoveBuildingMacro value = obj as MoveBuildingMacro;
			if (value == null) {
				return false;
			}
			EqualsBuilder builder = new EqualsBuilder ();
			// Positions are compared with float.Equals rather than ==, so two NaN values count as
			// equal, and 0.0 and -0.0 still match.
			bool result = builder.IsEquals && Uid == value.Uid && Position_x.Equals (value.Position_x) && Position_z.Equals (value.Position_z);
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
			buf.Append ("MoveBuildingMacro [");
			buf.Append ("Uid = ");
			buf.Append (Uid);
			buf.Append (", ");
			buf.Append ("Position_x = ");
			// The float values are formatted with the current culture, so the decimal separator
			// can vary.
			buf.Append (Position_x);
			buf.Append (", ");
			buf.Append ("Position_z = ");
			buf.Append (Position_z);
			buf.Append ("]");
			return buf.ToString ();
		}
	}
}
