/*
 * Implements RudpBuffer over a single fixed-size byte array whose byte order is set at
 * construction. Integer reads and writes assemble or split values with shifts in that order. Float
 * and double values go through BitConverter, and their bytes are reversed when the host order
 * differs. Duplicate and toSimpleBuffer share the array, Copy and getDataBytes build new arrays,
 * and Slice wraps this buffer in a SlicedRudpBuffer. The array never grows, so callers must keep
 * indices within Capacity; any access outside it throws from the array itself.
 */
using System;
using System.Text;

namespace Rudp
{
	/**
 	* 一个基于byte[]缓冲的RudpBuffer实现。
 	* 该类是远STSByteBuffer的java实现，这里为了尽量C#onewaySend框架支持与普通的C#应用程序共享代码，
 	* 因此作了对应的移植修改。
 	* @Class ByteRudpBuffer
 	*/ 
	public class ByteRudpBuffer : RudpBuffer
	{
	    /// <summary>
	    /// Set once per buffer; every multi-byte accessor reads it through LittleEndian.
	    /// </summary>
	    private bool littleEndian;
	    /// <summary>
	    /// Replaced only by SetData. Duplicate hands this same array to the new buffer, so writes
	    /// through either buffer are visible in both.
	    /// </summary>
	    private byte[] data;	    
	    
	    /** 创建一个spec为length字节大小的buffer */
	    public ByteRudpBuffer(bool littleEndian, int size) : this(littleEndian, new byte[size], 0, 0) {
	    }
	    
	    /** 根据传入的字节数组，创建Buffer。Buffer中的可读取范围为[0, data.Length)*/
	    public ByteRudpBuffer(bool littleEndian, byte[] data) :this(littleEndian, data, 0, data.Length) {
	    }
	    
	    /** 根据传入的字节数组，创建Buffer。Buffer中的可读取范围为[readIndex, writeIndex)*/
	    protected ByteRudpBuffer(bool littleEndian, byte[] data, int readerIndex, int writerIndex) {
	        if(data == null) {
	            throw new ArgumentNullException("data");
	        }
	        this.littleEndian = littleEndian;
	        this.data = data;
	        // Indices are taken as given and are not checked against data.Length.
	        ReaderIndex = readerIndex;
	        WriterIndex = writerIndex;
	    }
	    
	    /** 设置Buffer数据. (底层使用的是引用替换) **/
	    public void SetData(byte[] data) {
	    	// Stores the caller's array itself rather than a copy, so later changes to that array
	    	// show up in this buffer.
	    	this.data = data;
	    	Clear();
	    }
	
	    public override int Capacity 
	    {
	    	get { return data.Length; }
	    }
	
	    public override bool LittleEndian 
	    {
	    	get { return littleEndian; }
	    }
	
	    public override byte GetByte(int index) 
	    {
	        return data[index];
	    }
	    
	    public override short GetInt16(int index)
	    {
	        if (LittleEndian) {
	            // Example: bytes 0x34, 0x12 at index read as 0x1234 in little-endian order and as
	            // 0x3412 in big-endian order.
	            return (short)((data[index] & 0xff) | ((data[index+1] & 0xff) << 8));
	        } else {
	            return (short)(((data[index] & 0xff) << 8) | (data[index+1] & 0xff));
	        }
	    }
	
	    public override int GetInt32(int index)
	    {
	        if (LittleEndian) {
	            return (data[index] & 0xff) | 
	                    ((data[index+1] & 0xff) << 8) |
	                    ((data[index+2] & 0xff) << 16) | 
	                    ((data[index+3] & 0xff) << 24);
	        } else {
	             return ((data[index] & 0xff) << 24) |
	                    ((data[index+1] & 0xff) << 16) | 
	                    ((data[index+2] & 0xff) << 8) | 
	                    (data[index+3] & 0xff);
	        }
	    }
	
	    public override long GetInt64(int index)
	    {
	        if (LittleEndian) {
	            // Each byte is widened to long before shifting, because an int shift count of 32
	            // or more is taken modulo 32 and would put the byte in the wrong place.
	            return ((long) data[index] & 0xff) |
	                    (((long) data[index+1] & 0xff) << 8) |
	                    (((long) data[index+2] & 0xff) << 16) |
	                    (((long) data[index+3] & 0xff) << 24) |
	                    (((long) data[index+4] & 0xff) << 32) |
	                    (((long) data[index+5] & 0xff) << 40) |
	                    (((long) data[index+6] & 0xff) << 48) |
	                    (((long) data[index+7] & 0xff) << 56);
	        } else {
	            return (((long) data[index] & 0xff) << 56) |
	                    (((long) data[index+1] & 0xff) << 48) |
	                    (((long) data[index+2] & 0xff) << 40) |
	                    (((long) data[index+3] & 0xff) << 32) |
	                    (((long) data[index+4] & 0xff) << 24) |
	                    (((long) data[index+5] & 0xff) << 16) |
	                    (((long) data[index+6] & 0xff) << 8) |
	                    ((long) data[index+7] & 0xff);
	        }
	    }
	
		public override float GetFloat(int index)
	    {
			// When host and buffer order match, the bytes are read in place. Otherwise the four
			// bytes are copied out and reversed so BitConverter sees them in host order.
			if (BitConverter.IsLittleEndian == LittleEndian)
				return BitConverter.ToSingle(data, index);
			byte[] value = new byte[4];
			Array.Copy(data, index, value, 0, value.Length);
			Array.Reverse(value);
			return BitConverter.ToSingle(value, 0);
	    }
	
	    public override double GetDouble(int index)
	    {
			if (BitConverter.IsLittleEndian == LittleEndian)
				return BitConverter.ToDouble(data, index);
			byte[] value = new byte[8];
			Array.Copy(data, index, value, 0, value.Length);
			Array.Reverse(value);
			return BitConverter.ToDouble(value, 0);
        }
        
        public override void GetBytes(int index, byte[] dst, int dstIndex, int length)
	    {
			Array.Copy(data, index, dst, dstIndex, length);
	    }
	
	    public override void SetByte(int index, byte value)
	    {
            data[index] = value;
	    }
	    
	    public override void SetInt16(int index, short value)
	    {
	    	if (LittleEndian) {
                data[index] = (byte)value;
                // Casting to ushort makes the shift fill with zeros, so the byte taken is just the
                // high eight bits of the value.
                data[index+1] = (byte)((ushort)value >> 8);
            } else {
                data[index] = (byte) ((ushort)value >> 8);
                data[index+1] = (byte)value;
            }
	    }
	
	    public override void SetInt32(int index, int value)
	    {
	    	// Example: 0x01020304 is stored as 04 03 02 01 in little-endian order and as 01 02 03
	    	// 04 in big-endian order.
	    	if (LittleEndian) {
                data[index] = (byte)(value);
                data[index+1] = (byte)((uint)value >> 8);
                data[index+2] = (byte)((uint)value >> 16);
                data[index+3] = (byte)((uint)value >> 24);
            } else {
                data[index] = (byte)((uint)value >> 24);
                data[index+1] = (byte)((uint)value >> 16);
                data[index+2] = (byte)((uint)value >> 8);
                data[index+3] = (byte)(value);
            }
	    }
	
	    public override void SetInt64(int index, long value)
	    {
	    	if (LittleEndian) {
                data[index] = (byte) value;
                data[index+1] = (byte)((ulong)value >> 8);
                data[index+2] = (byte)((ulong)value >> 16);
                data[index+3] = (byte)((ulong)value >> 24);
                data[index+4] = (byte)((ulong)value >> 32);
                data[index+5] = (byte)((ulong)value >> 40);
                data[index+6] = (byte)((ulong)value >> 48);
                data[index+7] = (byte)((ulong)value >> 56);
            } else {
                data[index] = (byte)((ulong)value >> 56);
                data[index+1] = (byte)((ulong)value >> 48);
                data[index+2] = (byte)((ulong)value >> 40);
                data[index+3] = (byte)((ulong)value >> 32);
                data[index+4] = (byte)((ulong)value >> 24);
                data[index+5] = (byte)((ulong)value >> 16);
                data[index+6] = (byte)((ulong)value >> 8);
                data[index+7] = (byte) value;
            }
	    }
	    
	    public override void SetFloat(int index, float value)
	    {
			// GetBytes returns host order, so the bytes are reversed only when the buffer's order
			// differs, and then copied in starting at index.
			byte[] bytes = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian != LittleEndian)
				Array.Reverse(bytes);
			Array.Copy(bytes, 0, data, index, bytes.Length);
	    }
	    
	    public override void SetDouble(int index, double value)
	    {
			byte[] bytes = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian != LittleEndian)
				Array.Reverse(bytes);
			Array.Copy(bytes, 0, data, index, bytes.Length);
    	}
    	
	    public override void SetBytes(int index, byte[] src, int srcIndex, int length)
	    {
			Array.Copy(src, srcIndex, data, index, length);
	    }
	
	    /** 不能改变内部字节数组的大小，所以调用该方法没意义. */
	    protected override void EnsureWritableBytes(int minWritableBytes)
	    {
	    }
	
	    public override RudpBuffer Duplicate() {
	        // Shares data and starts with the same reader and writer indices; after that, the two
	        // buffers' indices move independently.
	        return new ByteRudpBuffer(LittleEndian, data, ReaderIndex, WriterIndex);
	    }
	
	    public override RudpBuffer Copy(int index, int length) {
	        // Checks against the whole array, not against the reader or writer index. For example,
	        // Capacity 8 allows Copy(6, 2) but throws for Copy(6, 3).
	        if (index < 0 || length < 0 || (index + length) > data.Length) {
	            throw new IndexOutOfRangeException();
	        }
	        
	        byte[] copiedArray = new byte[length];
			Array.Copy(data, index, copiedArray, 0, length);
	        
	        return new ByteRudpBuffer(LittleEndian, copiedArray);
	    }
	    
	    public override RudpBuffer Slice(int index, int length) {
	        if (length == 0) {
	            // Every zero-length slice is the shared EMPTY_BUFFER object, whatever the index.
	            return RudpBuffers.EMPTY_BUFFER;
	        }
	
	        return new SlicedRudpBuffer(this, index, length);
	    }
	
	    public override SimpleBuffer toSimpleBuffer(int index, int length) {
	        // Passes the backing array itself together with the requested range.
	        return new SimpleBuffer(data, index, length);
	    }
	    
	    public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("ByteRudpBuffer[");
			sb.Append("simpleBuffer=");
			sb.Append(toSimpleBuffer().ToString());
			sb.Append(", littleEndian=");
			sb.Append(littleEndian);
			sb.Append(", readerIndex=");
			sb.Append(ReaderIndex);
			sb.Append(", writerIndex=");
			sb.Append(WriterIndex);
			sb.Append(", data=[");
			sb.Append(BitConverter.ToString(data));
			sb.Append("]");
			
			return sb.ToString();
		}

	    public override byte[] getDataBytes()
	    {
	    	// Copies from index 0 up to WriterIndex, so bytes before ReaderIndex are included;
	    	// with WriterIndex 0 the result is empty.
	    	byte[] byteArray = new byte[WriterIndex];
			arrayCopy(data, 0, byteArray, 0, WriterIndex);	            
	        return byteArray;    
	    }
	    
	}
}
