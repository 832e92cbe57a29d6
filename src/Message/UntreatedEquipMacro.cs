/*
 * Couples an int acquisition code with one nested equipment macro. WriteImpl writes the Int32 and
 * then the nested macro, and ReadImpl reads them back in that order.
 */
using System;
using System.Text;

using Rudp;

namespace Message
{
	public class UntreatedEquipMacro : AbstractMacro
	{
		public UntreatedEquipMacro()
		{
		}

		public UntreatedEquipMacro(int EquipGetType, RecordEquipmentInfoMacro Equip)
		{
			this.EquipGetType = EquipGetType;
			this.Equip = Equip;
		}

		public int EquipGetType { get; set;}
		public RecordEquipmentInfoMacro Equip { get; set;}
 
		public override short MacroType 
		{ 
			get
			{
			    return 136;
			}
		}

		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "'s class does not exist");
		}

		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt32(buffer, EquipGetType);
			MessageUtil.WriteMacro(buffer, Equip);
        }

		public override void ReadImpl(RudpBuffer buffer)
		{
			EquipGetType = MessageUtil.ReadInt32(buffer);
			// A nested macro of another class makes this cast throw InvalidCastException.
			Equip = (RecordEquipmentInfoMacro)MessageUtil.ReadMacro(buffer);
		}
		
		public override bool Equals(object obj)
		{
			UntreatedEquipMacro rhs = obj as UntreatedEquipMacro;
            if ( rhs == null )
            {
                return false;
            }
			
			// Equip is compared with object.Equals, so two null Equip values count as equal, and a
			// null never matches a set one.
			return new EqualsBuilder().IsEquals
				&& EquipGetType == rhs.EquipGetType
				&& object.Equals(Equip, rhs.Equip);
		}

        /// <summary>
        /// No field is passed to the builder, so neither EquipGetType nor Equip shapes the result.
        /// </summary>
        public override int GetHashCode()
		{
			return new HashCodeBuilder().HashCode;
		}

        public override string ToString()
        {
			StringBuilder _builder = new StringBuilder();
			_builder.Append("UntreatedEquipMacro [");
			_builder.Append("EquipGetType = ");
			_builder.Append(EquipGetType);
			_builder.Append(", ");
			_builder.Append("Equip = ");
			_builder.Append(Equip);
			_builder.Append("]");
			return _builder.ToString();
        }
	}
}
