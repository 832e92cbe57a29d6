/*
 * Implements a growable RudpBuffer over one byte array, writing integers in the byte order fixed
 * at construction and floating-point values through BitConverter, reversing the bytes when the
 * host order differs. The inherited Write methods call EnsureWritableBytes before the Set methods,
 * so writing past the capacity doubles the array instead of failing. The indexed Get and Set
 * methods do no checks of their own and rely on the array's bounds. Duplicate, Slice and
 * toSimpleBuffer share storage with this buffer, while Copy and getDataBytes return fresh arrays.
 */
using System;
using System.Text;

namespace Rudp{
	public class DynamicRudpBuffer : RudpBuffer {

		/// <summary>
		/// Fixed at construction; every multi-byte integer read and write branches on it.
		/// </summary>
		private bool littleEndian;

		/// <summary>
		/// Backing storage; EnsureWritableBytes replaces it with a larger array, so other code must
		/// not hold on to it across writes.
		/// </summary>
		private byte[] data;

		/// <summary>
		/// Starts empty with ReaderIndex and WriterIndex at 0 and `size` bytes of room before the
		/// first growth.
		/// </summary>
		public DynamicRudpBuffer(bool littleEndian, int size) : this(littleEndian, new byte[size], 0, 0) {
		}

		/// <summary>
		/// Wraps the caller's array as fully written (WriterIndex = data.Length), so every byte is
		/// readable at once and writes go into that same array until it grows.
		/// </summary>
		public DynamicRudpBuffer(bool littleEndian, byte[] data) : this(littleEndian, data, 0, data.Length) {
		}

		protected DynamicRudpBuffer(bool littleEndian, byte[] data, int readerIndex, int writerIndex) {
			if (data == null) {
				throw new ArgumentNullException("data");
			}
			this.littleEndian = littleEndian;
			this.data = data;
			ReaderIndex = readerIndex;
			WriterIndex = writerIndex;
		}

		public override int Capacity {
			get { return data.Length; }
		}

		public override bool LittleEndian {
			get { return littleEndian; }
		}

		public override byte GetByte(int index) {
			return (byte)(data[index]);
		}

        /// <summary>
        /// Assembles two bytes by shifting, independent of host order; e.g. bytes 0x34 0x12 give
        /// 0x1234 when little-endian and 0x3412 when big-endian.
        /// </summary>
        public override short GetInt16(int index)
        {
            if (LittleEndian)
            {
                return (short)((data[index] & 0xff) | ((data[index + 1] & 0xff) << 8));	// little endian
            }
            else
            {
                return (short)(((data[index] & 0xff) << 8) | (data[index + 1] & 0xff));	// big endian
            }
        }

        public override int GetInt32(int index)
        {
            if (LittleEndian)
            {
                // little endian
                return (data[index] & 0xff) | ((data[index + 1] & 0xff) << 8)
                    | ((data[index + 2] & 0xff) << 16) | ((data[index + 3] & 0xff) << 24);
            }
            else
            {
                // big endian
                return ((data[index] & 0xff) << 24) | ((data[index + 1] & 0xff) << 16)
                    | ((data[index + 2] & 0xff) << 8) | (data[index + 3] & 0xff);
            }
        }

        public override long GetInt64(int index)
        {
            if (LittleEndian)
            {
                // little endian
                return (data[index] & 0xffL) | ((data[index + 1] & 0xffL) << 8)
                    | ((data[index + 2] & 0xffL) << 16) | ((data[index + 3] & 0xffL) << 24)
                    | ((data[index + 4] & 0xffL) << 32) | ((data[index + 5] & 0xffL) << 40)
                    | ((data[index + 6] & 0xffL) << 48) | ((data[index + 7] & 0xffL) << 56);
            }
            else
            {
                // big endian
                return ((data[index] & 0xffL) << 56) | ((data[index + 1] & 0xffL) << 48)
                    | ((data[index + 2] & 0xffL) << 40) | ((data[index + 3] & 0xffL) << 32)
                    | ((data[index + 4] & 0xffL) << 24) | ((data[index + 5] & 0xffL) << 16)
                    | ((data[index + 6] & 0xffL) << 8) | (data[index + 7] & 0xffL);
            }
        }

        /// <summary>
        /// When host and buffer order match, BitConverter reads in place; otherwise the four bytes
        /// are copied to a scratch array and reversed, so the stored bytes are left untouched.
        /// </summary>
        public override float GetFloat(int index)
        {
            if (BitConverter.IsLittleEndian == LittleEndian)
            {
                return BitConverter.ToSingle(data, index);
            }
            else
            {
                byte[] buf = new byte[4];
                Array.Copy(data, index, buf, 0, buf.Length);
                Array.Reverse(buf);
                return BitConverter.ToSingle(buf, 0);
            }
        }

        public override double GetDouble(int index)
        {
            if (BitConverter.IsLittleEndian == LittleEndian)
            {
                return BitConverter.ToDouble(data, index);
            }
            else
            {
                byte[] buf = new byte[8];
                Array.Copy(data, index, buf, 0, buf.Length);
                Array.Reverse(buf);
                return BitConverter.ToDouble(buf, 0);
            }
        }

        public override void GetBytes(int index, byte[] dst, int dstIndex, int length)
        {
            Array.Copy(data, index, dst, dstIndex, length);
        }

        public override void SetByte(int index, byte value)
        {
            data[index] = value;
        }

        /// <summary>
        /// The unsigned casts shift without sign bits, and the byte cast keeps only the low eight
        /// bits of each shifted value.
        /// </summary>
        public override void SetInt16(int index, short value)
        {
            if (LittleEndian)
            {
                data[index] = (byte)value;
                data[index+1] = (byte)((ushort)value >> 8);
            }
            else
            {
                data[index] = (byte)((ushort)value >> 8);
                data[index+1] = (byte)value;
            }
        }

        public override void SetInt32(int index, int value)
        {
            if (LittleEndian)
            {
                data[index] = (byte)value;
                data[index+1] = (byte)((uint)value >> 8);
                data[index+2] = (byte)((uint)value >> 16);
                data[index+3] = (byte)((uint)value >> 24);
            }
            else
            {
                data[index] = (byte)((uint)value >> 24);
                data[index+1] = (byte)((uint)value >> 16);
                data[index+2] = (byte)((uint)value >> 8);
                data[index+3] = (byte)value;
            }
        }

        public override void SetInt64(int index, long value)
        {
            if (LittleEndian)
            {
                data[index] = (byte)value;
                data[index+1] = (byte)((ulong)value >> 8);
                data[index+2] = (byte)((ulong)value >> 16);
                data[index+3] = (byte)((ulong)value >> 24);
                data[index+4] = (byte)((ulong)value >> 32);
                data[index+5] = (byte)((ulong)value >> 40);
                data[index+6] = (byte)((ulong)value >> 48);
                data[index+7] = (byte)((ulong)value >> 56);
            }
            else
            {
                data[index] = (byte)((ulong)value >> 56);
                data[index+1] = (byte)((ulong)value >> 48);
                data[index+2] = (byte)((ulong)value >> 40);
                data[index+3] = (byte)((ulong)value >> 32);
                data[index+4] = (byte)((ulong)value >> 24);
                data[index+5] = (byte)((ulong)value >> 16);
                data[index+6] = (byte)((ulong)value >> 8);
                data[index+7] = (byte)value;
            }
        }

        /// <summary>
        /// BitConverter yields host-order bytes, so they are reversed only when the host order
        /// differs from this buffer's order.
        /// </summary>
        public override void SetFloat(int index, float value)
        {
            byte[] buf = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian != LittleEndian)
            {
                Array.Reverse(buf);
            }
            Array.Copy(buf, 0, data, index, buf.Length);
        }

        public override void SetDouble(int index, double value)
        {
            byte[] buf = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian != LittleEndian)
            {
                Array.Reverse(buf);
            }
            Array.Copy(buf, 0, data, index, buf.Length);
        }

        public override void SetBytes(int index, byte[] src, int srcIndex, int length)
        {
            Array.Copy(src, srcIndex, data, index, length);
        }

        /// <summary>
        /// Returns at once while the requested bytes already fit between WriterIndex and the
        /// capacity.
        /// </summary>
        protected override void EnsureWritableBytes(int minWritableBytes)
        {
            if (minWritableBytes <= WritableBytes)
            {
                return;
            }

            int newCapacity;
            // A zero-capacity buffer has to start at 1, because doubling 0 would never grow.
            if (Capacity == 0)
            {
                newCapacity = 1;
            }
            else
            {
                newCapacity = Capacity;
            }
            // The target is measured from WriterIndex; e.g. capacity 16, WriterIndex 14 and 8
            // requested gives a minimum of 22, and doubling yields 32.
            int minNewCapacity = WriterIndex + minWritableBytes;
            while (newCapacity < minNewCapacity)
            {
                newCapacity <<= 1;

                // Repeated left shifts eventually push every bit out and leave 0, which is taken
                // as exceeding the int range.
                if (newCapacity == 0)
                {
                    throw new SystemException("Maximum size of 2gb exceeded");
                }
            }

            byte[] newData = new byte[newCapacity];
            // Copies the whole old array, not only the written part, so bytes past WriterIndex
            // carry over as well.
            Array.Copy(data, newData, data.Length);
            data = newData;
        }

        /// <summary>
        /// The new buffer holds the same array reference and the current cursors; its cursors move
        /// on their own, and a later growth of either buffer swaps the array for that buffer only.
        /// </summary>
        public override RudpBuffer Duplicate()
        {
            return new DynamicRudpBuffer(LittleEndian, data, this.ReaderIndex, this.WriterIndex);
        }

        /// <summary>
        /// The range is checked against the array length rather than WriterIndex; e.g. Copy(2, 3)
        /// puts data[2..4] into a new 3-byte ByteRudpBuffer with the same byte order.
        /// </summary>
        public override RudpBuffer Copy(int index, int length)
        {
            if (index < 0 || length < 0 || index + length > data.Length)
            {
                throw new IndexOutOfRangeException();
            }

            byte[] copiedData = new byte[length];
            Array.Copy(data, index, copiedData, 0, length);
            return new ByteRudpBuffer(LittleEndian, copiedData);
        }

        /// <summary>
        /// A zero-length request returns the shared RudpBuffers.EMPTY_BUFFER instead of a new view.
        /// </summary>
        public override RudpBuffer Slice(int index, int length)
        {
            if (length == 0)
            {
                return RudpBuffers.EMPTY_BUFFER;
            }

            // The view wraps this buffer object rather than its array, so it keeps reading the
            // current storage after a growth.
            return new SlicedRudpBuffer(this, index, length);
        }

        /// <summary>
        /// Wraps the live array with the given window and copies nothing, so later writes show
        /// through it.
        /// </summary>
        public override SimpleBuffer toSimpleBuffer(int index, int length)
        {
            return new SimpleBuffer(data, index, length);
        }

        public override String ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("ByteRudpBuffer[");
            builder.Append("simpleBuffer=");
            builder.Append(toSimpleBuffer().ToString());
            builder.Append(", littleEndian=");
            builder.Append(littleEndian);
            builder.Append(", readerIndex=");
            builder.Append(ReaderIndex);
            builder.Append(", writerIndex=");
            builder.Append(WriterIndex);
            builder.Append(", data=");
            builder.Append("[" + BitConverter.ToString(data) + "]");
            return builder.ToString();
        }

        /// <summary>
        /// Copies from index 0 up to WriterIndex, so bytes already read are included and unwritten
        /// capacity is dropped.
        /// </summary>
        public override byte[] getDataBytes()
        {
            byte[] bytes = new byte[WriterIndex];
            arrayCopy(data, 0, bytes, 0, WriterIndex);
            return bytes;
        }
	}
}
