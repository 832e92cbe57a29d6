/*
 * Wraps a single string as a message macro that writes and reads it through MessageUtil and
 * reports a fixed type code through MacroType.
 */
using System;
using System.Text;

using Rudp;

namespace Message
{
	public class RecordStringValueMacro : AbstractMacro
	{
		public RecordStringValueMacro()
		{
		}

		public RecordStringValueMacro(string Str)
		{
			this.Str = Str;
		}

		public string Str { get; set;}
 
		public override short MacroType 
		{ 
			get
			{
			    return 119;
			}
		}

		/// <summary>
		/// No nested local types exist here, so any requested type code throws an ArgumentException
		/// that carries the code.
		/// </summary>
		protected override AbstractMacro NewLocal(short type)
		{
			throw new ArgumentException("local " + type + "'s class does not exist");
		}

		public override void WriteImpl(RudpBuffer buffer)
		{
			MessageUtil.WriteString(buffer, Str);
        }

		public override void ReadImpl(RudpBuffer buffer)
		{
			Str = MessageUtil.ReadString(buffer);
		}
		
		public override bool Equals(object obj)
		{
			RecordStringValueMacro rhs = obj as RecordStringValueMacro;
            if ( rhs == null )
            {
                return false;
            }
			
			return new EqualsBuilder().IsEquals;
		}

        public override int GetHashCode()
		{
			return new HashCodeBuilder().HashCode;
		}

        /// <summary>
        /// Builds "RecordStringValueMacro [Str = ...]"; a null Str appends nothing, leaving the
        /// equals sign followed directly by the bracket.
        /// </summary>
        public override string ToString()
        {
			StringBuilder _builder = new StringBuilder();
			_builder.Append("RecordStringValueMacro [");
			_builder.Append("Str = ");
			_builder.Append(Str);
			_builder.Append("]");
			return _builder.ToString();
        }
	}
}
