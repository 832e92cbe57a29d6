/*
 * Holds an array together with an offset and a length, with no copying or range checks, so it
 * reflects later changes to the array.
 */
using System;
using System.Net.Sockets;
using System.Text;


namespace Rudp
{
	public class SimpleBuffer {
		private byte[] bytes;

		private int offset;

		private int length;

		public SimpleBuffer(byte[] bytes, int offset, int length) {
			this.bytes = bytes;
			this.offset = offset;
			this.length = length;
		}

		public byte[] Bytes { get { return bytes; } }

		public int Offset { get { return offset; }}

		public int Length { get { return length; } }

		/// <summary>
		/// Prints the whole array, not only the window.
		/// </summary>
		public override String ToString() {
			StringBuilder builder = new StringBuilder();
			builder.Append("SimpleBuffer[");
			builder.Append("offset=");
			builder.Append(offset);
			builder.Append(", length=");
			builder.Append(length);
			builder.Append(", bytes=");
			builder.Append(BitConverter.ToString(bytes));
			builder.Append("]");

			return builder.ToString();
		}
	}
}
