using System;
using System.Text;

namespace Rudp
{
    /// <summary>
    /// Base for byte buffers with independent reader and writer positions; readable bytes lie
    /// between ReaderIndex and WriterIndex, and writable space between WriterIndex and Capacity.
    /// </summary>
    public abstract class RudpBuffer
    {
        // abstract

        /// <summary>
        /// Maximum length of the buffer.
        /// </summary>
        public abstract int Capacity { get; }
        /// <summary>
        /// Returns true if this buffer has little endian.
        /// </summary>
        public abstract bool LittleEndian { get; }
        /// <summary>
        /// Returns the byte at the specified index.
        /// </summary>
        public abstract byte GetByte(int index);
        /// <summary>
        /// Returns the short at the specified index.
        /// </summary>
        public abstract short GetInt16(int index);
        /// <summary>
        /// Returns the int at the specified index.
        /// </summary>
        public abstract int GetInt32(int index);
        /// <summary>
        /// Returns the long at the specified index.
        /// </summary>
        public abstract long GetInt64(int index);
        /// <summary>
        /// Returns the float at the specified index.
        /// </summary>
        public abstract float GetFloat(int index);
        /// <summary>
        /// Returns the double at the specified index.
        /// </summary>
        public abstract double GetDouble(int index);
        /// <summary>
        /// Transfers this buffer's data to the specified destination starting at the specified absolute index.
        /// </summary>
        public abstract void GetBytes(int index, byte[] dst, int dstIndex, int length);
        /// <summary>
        /// Sets the byte at the specified index.
        /// </summary>
        public abstract void SetByte(int index, byte value);
        /// <summary>
        /// Sets the short at the specified index.
        /// </summary>
        public abstract void SetInt16(int index, short value);
        /// <summary>
        /// Sets the int at the specified index.
        /// </summary>
        public abstract void SetInt32(int index, int value);
        /// <summary>
        /// Sets the long at the specified index.
        /// </summary>
        public abstract void SetInt64(int index, long value);
        /// <summary>
        /// Sets the float at the specified index.
        /// </summary>
        public abstract void SetFloat(int index, float value);
        /// <summary>
        /// Sets the double at the specified index.
        /// </summary>
        public abstract void SetDouble(int index, double value);
        /// <summary>
        /// Transfers the specified source array's data to this buffer starting at the specified absolute index.
        /// </summary>
        public abstract void SetBytes(int index, byte[] src, int srcIndex, int length);

        /// <summary>
        /// Write methods call this before storing; implementations either grow or, for fixed views,
        /// do nothing and let the setter's bounds check throw.
        /// </summary>
        protected abstract void EnsureWritableBytes(int minWritableBytes);

        public abstract RudpBuffer Duplicate();
        public abstract RudpBuffer Copy(int index, int length);
        public abstract RudpBuffer Slice(int index, int length);
        public abstract SimpleBuffer toSimpleBuffer(int index, int length);
        public abstract byte[] getDataBytes();

        // concrete

        /// <summary>
        /// Returns the readerIndex of this buffer.
        /// </summary>
        public int ReaderIndex { get; set; }
        /// <summary>
        /// Returns the writerIndex of this buffer.
        /// </summary>
        public int WriterIndex { get; set; }

        /// <summary>
        /// Returns the number of readable bytes which is equal to (this.writerIndex - this.readerIndex).
        /// </summary>
        public int ReadableBytes
        {
            get
            {
                return WriterIndex - ReaderIndex;
            }
        }

        /// <summary>
        /// Returns the number of writable bytes which is equal to (this.capacity - this.writerIndex).
        /// </summary>
        public int WritableBytes
        {
            get
            {
                return Capacity - WriterIndex;
            }
        }

        /// <summary>
        /// Returns true if and only if (this.writerIndex - this.readerIndex) is greater than 0.
        /// </summary>
        public bool Readable
        {
            get
            {
                return ReadableBytes > 0;
            }
        }

        /// <summary>
        /// Returns true if and only if (this.capacity - this.writerIndex) is greater than 0.
        /// </summary>
        public bool Writable
        {
            get
            {
                return WritableBytes > 0;
            }
        }

        /// <summary>
        /// Sets the readerIndex and writerIndex of this buffer to 0.
        /// </summary>
        public void Clear()
        {
            ReaderIndex = 0;
            WriterIndex = 0;
        }

        /// <summary>
        /// Returns the unsigned short at the specified index.
        /// </summary>
        public UInt16 GetUInt16(int index)
        {
            // Masking reinterprets the sign bit, so a stored -1 reads as 65535.
            return (ushort)(GetInt16(index) & 0xffff);
        }

        /// <summary>
        /// Fills this buffer with NUL (0x00) starting at the specified index.
        /// </summary>
        public void SetZero(int index, int length)
        {
            if (length == 0)
            {
                return;
            }
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length must be 0 or greater than 0.");
            }

            // Clears in 8-byte blocks then a 4-byte and single-byte tail; for example length 13 is
            // one long, one int and one byte.
            int nLong = (int)(uint)length >> 3;
            int nBytes = length & 7;
            for (int i = nLong; i > 0; i--)
            {
                SetInt64(index, 0L);
                index += 8;
            }
            if (nBytes == 4)
            {
                SetInt32(index, 0);
            }
            else if (nBytes < 4)
            {
                for (int i = nBytes; i > 0; i--)
                {
                    SetByte(index, 0);
                    index++;
                }
            }
            else
            {
                SetInt32(index, 0);
                index += 4;
                for (int i = nBytes - 4; i > 0; i--)
                {
                    SetByte(index, (byte)0);
                    index++;
                }
            }
        }

        /// <summary>
        /// Gets a byte at the current readerIndex and increases the readerIndex by 1 in this buffer.
        /// </summary>
        public byte ReadByte()
        {
            // Only ReaderIndex is checked against WriterIndex, unlike the multi-byte reads which
            // go through CheckReadableBytes.
            if (ReaderIndex == WriterIndex)
            {
                throw new IndexOutOfRangeException();
            }
            return GetByte(ReaderIndex++);
        }

        /// <summary>
        /// Gets a short at the current readerIndex and increases the readerIndex by 2 in this buffer.
        /// </summary>
        public short ReadInt16()
        {
            CheckReadableBytes(2);
            short v = GetInt16(ReaderIndex);
            ReaderIndex += 2;
            return v;
        }

        /// <summary>
        /// Gets a unsigned short at the current readerIndex and increases the readerIndex by 2 in this buffer.
        /// </summary>
        public UInt16 ReadUInt16()
        {
            CheckReadableBytes(2);
            UInt16 v = GetUInt16(ReaderIndex);
            ReaderIndex += 2;
            return v;
        }

        /// <summary>
        /// Gets an int at the current readerIndex and increases the readerIndex by 4 in this buffer.
        /// </summary>
        public int ReadInt32()
        {
            CheckReadableBytes(4);
            int v = GetInt32(ReaderIndex);
            ReaderIndex += 4;
            return v;
        }

        /// <summary>
        /// Gets a long at the current readerIndex and increases the readerIndex by 8 in this buffer.
        /// </summary>
        public long ReadInt64()
        {
            CheckReadableBytes(8);
            long v = GetInt64(ReaderIndex);
            ReaderIndex += 8;
            return v;
        }

        /// <summary>
        /// Gets a float at the current readerIndex and increases the readerIndex by 4 in this buffer.
        /// </summary>
        public float ReadFloat()
        {
            CheckReadableBytes(4);
            float v = GetFloat(ReaderIndex);
            ReaderIndex += 4;
            return v;
        }

        /// <summary>
        /// Gets a double at the current readerIndex and increases the readerIndex by 8 in this buffer.
        /// </summary>
        public double ReadDouble()
        {
            CheckReadableBytes(8);
            double v = GetDouble(ReaderIndex);
            ReaderIndex += 8;
            return v;
        }

        /// <summary>
        /// Transfers this buffer's data to the specified destination starting at the current readerIndex and increases the readerIndex by the number of the transferred bytes (= length).
        /// </summary>
        public void ReadBytes(byte[] dst, int dstIndex, int length)
        {
            CheckReadableBytes(length);
            GetBytes(ReaderIndex, dst, dstIndex, length);
            ReaderIndex += length;
        }

        /// <summary>
        /// Gets a String with a short length field at the current readerIndex and increases the readerIndex by... in this buffer.
        /// </summary>
        public string ReadString()
        {
            // Length prefix is a signed 16-bit byte count: negative decodes as null, zero as
            // empty, so a string longer than 32767 UTF-8 bytes cannot round-trip.
            short len = ReadInt16();
            if (len < 0)
            {
                return null;
            }
            else if (len == 0)
            {
                return String.Empty;
            }
            else
            {
                byte[] bytes = new byte[len];
                ReadBytes(bytes, 0, len);
                return Encoding.UTF8.GetString(bytes);
            }
        }

        /// <summary>
        /// Increases the current readerIndex by the specified length in this buffer.
        /// </summary>
        public void SkipBytes(int length)
        {
            int newReaderIndex = ReaderIndex + length;
            if (newReaderIndex > WriterIndex)
            {
                throw new IndexOutOfRangeException();
            }
            ReaderIndex = newReaderIndex;
        }

        /// <summary>
        /// Sets the specified byte at the current writerIndex and increases the writerIndex by 1 in this buffer.
        /// </summary>
        public void WriteByte(byte value)
        {
            EnsureWritableBytes(1);
            SetByte(WriterIndex++, value);
        }

        /// <summary>
        /// Sets the specified short at the current writerIndex and increases the writerIndex by 2 in this buffer.
        /// </summary>
        public void WriteInt16(short value)
        {
            EnsureWritableBytes(2);
            SetInt16(WriterIndex, value);
            WriterIndex += 2;
        }

        /// <summary>
        /// Sets the specified int at the current writerIndex and increases the writerIndex by 4 in this buffer.
        /// </summary>
        public void WriteInt32(int value)
        {
            EnsureWritableBytes(4);
            SetInt32(WriterIndex, value);
            WriterIndex += 4;
        }

        /// <summary>
        /// Sets the specified long at the current writerIndex and increases the writerIndex by 8 in this buffer.
        /// </summary>
        public void WriteInt64(long value)
        {
            EnsureWritableBytes(8);
            SetInt64(WriterIndex, value);
            WriterIndex += 8;
        }

        /// <summary>
        /// Sets the specified float at the current writerIndex and increases the writerIndex by 4 in this buffer.
        /// </summary>
        public void WriteFloat(float value)
        {
            EnsureWritableBytes(4);
            SetFloat(WriterIndex, value);
            WriterIndex += 4;
        }

        /// <summary>
        /// Sets the specified double at the current writerIndex and increases the writerIndex by 8 in this buffer.
        /// </summary>
        public void WriteDouble(double value)
        {
            EnsureWritableBytes(8);
            SetDouble(WriterIndex, value);
            WriterIndex += 8;
        }

        /// <summary>
        /// Transfers the specified source array's data to this buffer starting at the current writerIndex and increases
        /// the writerIndex by the number of the transferred bytes (= length).
        /// </summary>
        public void WriteBytes(byte[] src, int srcIndex, int length)
        {
            EnsureWritableBytes(length);
            SetBytes(WriterIndex, src, srcIndex, length);
            WriterIndex += length;
        }

        /// <summary>
        /// Sets the specified string with a short length field starting at the current writerIndex and increases the writerIndex by... in this buffer.
        /// </summary>
        public void WriteString(string value)
        {
            if (value == null)
            {
                WriteInt16(-1);
                return;
            }

            if (value.Length == 0)
            {
                WriteInt16(0);
                return;
            }
            else
            {
                byte[] data = Encoding.UTF8.GetBytes(value);
                // The prefix counts UTF-8 bytes, not characters; a byte length above 32767 wraps
                // negative in the cast and would read back as null.
                this.WriteInt16((short)data.Length);
                this.WriteBytes(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Sets the specified number of NUL (0x00) bytes at the current writerIndex and increases the writerIndex by the specified length in this buffer.
        /// </summary>
        public void WriteZero(int length)
        {
            if (length == 0)
            {
                return;
            }
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length must be 0 or greater than 0.");
            }

            int nLong = (int)(uint)length >> 3;
            int nBytes = length & 7;
            for (int i = nLong; i > 0; i--)
            {
                WriteInt64(0L);
            }
            if (nBytes == 4)
            {
                WriteInt32(0);
            }
            else if (nBytes < 4)
            {
                for (int i = nBytes; i > 0; i--)
                {
                    WriteByte(0);
                }
            }
            else
            {
                WriteInt32(0);
                for (int i = nBytes - 4; i > 0; i--)
                {
                    WriteByte(0);
                }
            }
        }

        /// <summary>
        /// Returns a slice of this buffer's readable bytes.
        /// </summary>
        public RudpBuffer Slice()
        {
            return Slice(ReaderIndex, ReadableBytes);
        }

        /// <summary>
        /// Returns a slice of this buffer's sub-region.
        /// </summary>
        public RudpBuffer Slice(int index)
        {
            // The index argument is offset from ReaderIndex and the slice runs to WriterIndex.
            return Slice(ReaderIndex + index, ReadableBytes - index);
        }

        protected void CheckReadableBytes(int minimumReadableBytes)
        {
            if (ReadableBytes < minimumReadableBytes)
            {
                throw new IndexOutOfRangeException();
            }
        }

        public SimpleBuffer toSimpleBuffer()
        {
            return toSimpleBuffer(ReaderIndex, ReadableBytes);
        }

        /// <summary>
        /// Element-by-element copy; it does not handle overlapping ranges in the same array.
        /// </summary>
        protected void arrayCopy(byte[] src, int srcOff, byte[] dest, int destOff, int len)
        {
            while (len-- > 0)
            {
                dest[destOff++] = src[srcOff++];
            }
        }

    }
}
