/*
 * Holds an id plus a one-byte type and a one-byte level, serialized as an Int32 followed by two
 * bytes. Reads must keep this order, and the byte fields limit type and level to 0 through 255.
 */
using System;
using System.Text;

using Rudp;

namespace Message
{
	public class RecordTroopInfoMacro : AbstractMacro
	{
		public RecordTroopInfoMacro()
		{
		}

		public RecordTroopInfoMacro(int Uid, byte TroopType, byte TroopLevel)
		{
			this.Uid = Uid;
			this.TroopType = TroopType;
			this.TroopLevel = TroopLevel;
		}

		public int Uid { get; set;}
		public byte TroopType { get; set;}
		public byte TroopLevel { get; set;}
 
		public override short MacroType 
		{ 
			get
			{
			    return 110;
			}
		}

		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "'s class does not exist");
		}

		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt32(buffer, Uid);
			MessageUtil.WriteByte(buffer, TroopType);
			MessageUtil.WriteByte(buffer, TroopLevel);
        }

		public override void ReadImpl(RudpBuffer buffer)
		{
			Uid = MessageUtil.ReadInt32(buffer);
			TroopType = MessageUtil.ReadByte(buffer);
			TroopLevel = MessageUtil.ReadByte(buffer);
		}
		
		/// <summary>
		/// Requires the same class and a matching Uid, TroopType and TroopLevel.
		/// RecordTroopTechnologyMacro compares its TroopInfoList element by element through this
		/// method.
		/// </summary>
		public override bool Equals(object obj)
		{
			RecordTroopInfoMacro rhs = obj as RecordTroopInfoMacro;
            if ( rhs == null )
            {
                return false;
            }
			
			return new EqualsBuilder().IsEquals
				&& Uid == rhs.Uid && TroopType == rhs.TroopType && TroopLevel == rhs.TroopLevel;
		}

        /// <summary>
        /// No field is passed to the builder, so the result does not follow Uid, TroopType or
        /// TroopLevel.
        /// </summary>
        public override int GetHashCode()
		{
			return new HashCodeBuilder().HashCode;
		}

        public override string ToString()
        {
			StringBuilder _builder = new StringBuilder();
			_builder.Append("RecordTroopInfoMacro [");
			_builder.Append("Uid = ");
			_builder.Append(Uid);
			_builder.Append(", ");
			_builder.Append("TroopType = ");
			_builder.Append(TroopType);
			_builder.Append(", ");
			_builder.Append("TroopLevel = ");
			_builder.Append(TroopLevel);
			_builder.Append("]");
			return _builder.ToString();
        }
	}
}
