/*
 * Carries an id, a kind, a position on x and z, and three long time values as a message macro.
 * WriteImpl and ReadImpl move the seven fields in the same fixed order and widths, so the two must
 * change together: a field added to one but not the other misaligns every later read from the
 * buffer.
 */
using System;
using System.Text;

using Rudp;

namespace Message
{
	public class RecordSundryMacro : AbstractMacro
	{
		public RecordSundryMacro()
		{
		}

		public RecordSundryMacro(int Uid, int SundryType, float Position_x, float Position_z, long RemoveNowTime, long RemoveStartTime, long RemoveEndTime)
		{
			this.Uid = Uid;
			this.SundryType = SundryType;
			this.Position_x = Position_x;
			this.Position_z = Position_z;
			this.RemoveNowTime = RemoveNowTime;
			this.RemoveStartTime = RemoveStartTime;
			this.RemoveEndTime = RemoveEndTime;
		}

		public int Uid { get; set;}
		public int SundryType { get; set;}
		public float Position_x { get; set;}
		public float Position_z { get; set;}
		public long RemoveNowTime { get; set;}
		public long RemoveStartTime { get; set;}
		public long RemoveEndTime { get; set;}
 
		public override short MacroType 
		{ 
			get
			{
			    return 118;
			}
		}

		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "'s class does not exist");
		}

		/// <summary>
		/// Wire layout is two Int32, then two Float, then three Int64, in the same order as the
		/// constructor's parameters.
		/// </summary>
		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteInt32(buffer, Uid);
			MessageUtil.WriteInt32(buffer, SundryType);
			MessageUtil.WriteFloat(buffer, Position_x);
			MessageUtil.WriteFloat(buffer, Position_z);
			MessageUtil.WriteInt64(buffer, RemoveNowTime);
			MessageUtil.WriteInt64(buffer, RemoveStartTime);
			MessageUtil.WriteInt64(buffer, RemoveEndTime);
        }

		/// <summary>
		/// Reads back in exactly the order WriteImpl wrote; reordering either side misassigns
		/// values, for example putting a position into a time field.
		/// </summary>
		public override void ReadImpl(RudpBuffer buffer)
		{
			Uid = MessageUtil.ReadInt32(buffer);
			SundryType = MessageUtil.ReadInt32(buffer);
			Position_x = MessageUtil.ReadFloat(buffer);
			Position_z = MessageUtil.ReadFloat(buffer);
			RemoveNowTime = MessageUtil.ReadInt64(buffer);
			RemoveStartTime = MessageUtil.ReadInt64(buffer);
			RemoveEndTime = MessageUtil.ReadInt64(buffer);
		}
		
		/// <summary>
		/// The as cast turns null or any object of another class into a false result. Fields are
		/// compared with ==, so a NaN position makes an instance unequal even to itself.
		/// </summary>
		public override bool Equals(object obj)
		{
			RecordSundryMacro rhs = obj as RecordSundryMacro;
            if ( rhs == null )
            {
                return false;
            }
			
			return new EqualsBuilder().IsEquals
				&& Uid == rhs.Uid && SundryType == rhs.SundryType && Position_x == rhs.Position_x && Position_z == rhs.Position_z
				&& RemoveNowTime == rhs.RemoveNowTime && RemoveStartTime == rhs.RemoveStartTime && RemoveEndTime == rhs.RemoveEndTime;
		}

        /// <summary>
        /// No field is passed to the builder, so none of the seven properties shapes the hash.
        /// </summary>
        public override int GetHashCode()
		{
			return new HashCodeBuilder().HashCode;
		}

        /// <summary>
        /// Produces "RecordSundryMacro [Uid = 1, SundryType = 2, ...]", with the floats and longs
        /// in their default string forms.
        /// </summary>
        public override string ToString()
        {
			StringBuilder _builder = new StringBuilder();
			_builder.Append("RecordSundryMacro [");
			_builder.Append("Uid = ");
			_builder.Append(Uid);
			_builder.Append(", ");
			_builder.Append("SundryType = ");
			_builder.Append(SundryType);
			_builder.Append(", ");
			_builder.Append("Position_x = ");
			_builder.Append(Position_x);
			_builder.Append(", ");
			_builder.Append("Position_z = ");
			_builder.Append(Position_z);
			_builder.Append(", ");
			_builder.Append("RemoveNowTime = ");
			_builder.Append(RemoveNowTime);
			_builder.Append(", ");
			_builder.Append("RemoveStartTime = ");
			_builder.Append(RemoveStartTime);
			_builder.Append(", ");
			_builder.Append("RemoveEndTime = ");
			_builder.Append(RemoveEndTime);
			_builder.Append("]");
			return _builder.ToString();
        }
	}
}
