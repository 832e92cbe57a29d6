/*
 * Pairs an equipment property id with a float value and serializes the pair to and from a Rudp
 * buffer, id first. MacroType returns EQUIPMENT_PROPERTY_MACRO, which MacroFactory maps back to
 * this class.
 */
using System;

namespace Message
{
	/// <summary>
	/// 装备随机出来的属性
	/// </summary>
	public class EquipmentPropertyMacro : AbstractMacro
	{
		/**
         * 装备随机出来的属性
         */
		public EquipmentPropertyMacro ()
		{
		}
		
		public EquipmentPropertyMacro (int PropertyId, float PropertyValue)
		{
			this.PropertyId = PropertyId;
			this.PropertyValue = PropertyValue;
		}
		
		public int PropertyId {
			get;
			set;
		}
	
		public float PropertyValue {
			get;
			set;
		}
		
		public override short MacroType {
			get { return global::Message.MacroType.EQUIPMENT_PROPERTY_MACRO; }
		}		

		protected override AbstractMacro NewLocal (short type)
		{
			// Throws for every type value, so this macro resolves no local type.
			throw new ArgumentException ("local " + type + "'s class does not exist");
		}

		public override void WriteImpl (Rudp.RudpBuffer buffer)
		{
			MessageUtil.WriteInt32 (buffer, PropertyId);
			// The value uses the float helpers on both sides; switching one side to an integer
			// helper would break the layout for that field.
			MessageUtil.WriteFloat(buffer,PropertyValue);
		}

		public override void ReadImpl (Rudp.RudpBuffer buffer)
		{
			PropertyId = MessageUtil.ReadInt32 (buffer);
			PropertyValue = MessageUtil.ReadFloat(buffer);
		}

		public override bool Equals (object obj)
		{
			EquipmentPropertyMacro value = obj as EquipmentPropertyMacro;
			if (value == null) {
				return false;
			}
			EqualsBuilder builder = new EqualsBuilder ();
			bool result = builder.IsEquals;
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
			buf.Append ("EquipmentPropertyMacro [");
			buf.Append ("PropertyId = ");
			buf.Append (PropertyId);
			buf.Append (", ");
			buf.Append ("PropertyValue = ");
			// StringBuilder.Append(float) formats with the current culture, so the decimal
			// separator in this text can differ between machines.
			buf.Append (PropertyValue);
			buf.Append ("]");
			return buf.ToString ();
		}
	}
}
