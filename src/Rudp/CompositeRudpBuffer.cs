/*
 * Presents a list of RudpBuffers that share one byte order as a single contiguous buffer whose
 * capacity is the sum of theirs. indices holds each component's starting offset, and ComponentId
 * maps a logical index to a component, remembering the last hit so that sequential access avoids a
 * search. Each accessor either delegates to one component at a local offset or, when a value
 * straddles a boundary, splits it into smaller reads or writes that recurse down to single bytes.
 * decompose turns a range into per-component pieces, which Slice returns alone or wrapped in a new
 * composite; Copy and multi-component toSimpleBuffer flatten into new arrays.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Rudp
{
	/**
	 * 组合的Buffer实现。
	 * 原Java的实现是直接使用数组对象（ComponentBuffer[]），而为了提升效率，采用在Buffer外面封装Wrapper对象，来减少数组遍历。
	 * 这样实现，总共有三个类（CompositeCBuffer, ByteSBuffer, ComponentBuffer）
	 * 为了尽量减少Shadow库里生成的类个数（Shadow的每个类，都会生成XXLogicputee），因此删除了ComponentBuffer类，直接使用RudpBuffer代替。
	 * 
	 * 该类是直接的java版RudpBuffer的移植代码。
	 * @Class CompositeRudpBuffer
	 */ 
	public class CompositeRudpBuffer : RudpBuffer
	{
	    /// <summary>
	    /// Must match every component's order; setComponents rejects any component whose order
	    /// differs.
	    /// </summary>
	    private readonly bool littleEndian;
	    
	    /**
	     * 每个SimpleBuffer的readIndex和writeIndex均会调整至[0, length)，
	     * 而ComponentBuffer里readerIndex和writeIndex都只用于计算实际索引值
	     */
	    private RudpBuffer[] components;

	    /**
	     * Logical indices of the components based on readerIndexex.
	     */
	    private int[] indices;
	    /// <summary>
	    /// The ComponentId cache. It starts at 0 and moves with each search that leaves the cached
	    /// component; a stale value only changes where the next search starts.
	    /// </summary>
	    private int lastAccessedComponentId;
	
	    public CompositeRudpBuffer(bool littleEndian, List<RudpBuffer> buffers) {
	        this.littleEndian = littleEndian;
	        // Components are stored by reference, so the composite reads and writes their bytes
	        // directly.
	        setComponents(buffers);
	    }

	    /** clone */
	    private CompositeRudpBuffer(CompositeRudpBuffer buffer) {
	        littleEndian = buffer.LittleEndian;
	        // Only the arrays are cloned. The component buffers themselves are shared with the
	        // source, so data written through the copy appears in the original.
	        components = (RudpBuffer[])buffer.components.Clone();
	        indices = (int[])buffer.indices.Clone();
	        ReaderIndex = buffer.ReaderIndex;
	        WriterIndex = buffer.WriterIndex;
	    }

		/**
		 * 将数据分解成多段Buffer. 
		 * 可读取范围: [index, index+length); 
		 * 读取过程中，CompositeRudpBuffer里的 index新size 可变
		 * @param index
		 * @param length
		 * @return
		 */
	    public List<RudpBuffer> decompose(int index, int length) {
	        // A zero-length request returns a new empty list before any bounds check.
	        if(length == 0) {
	            return new List<RudpBuffer>(0);
	        }
	        if(index + length > Capacity) {
	            throw new IndexOutOfRangeException();
	        }
			
	        // Finds the component holding the first byte; a negative index throws here.
	        int componentId = ComponentId(index);
	
	        List<RudpBuffer> slice = new List<RudpBuffer>(components.Length);
	        
	        // slice the head of the buffers
	        RudpBuffer first = components[componentId].Duplicate();
	        // The first piece starts at the offset of index inside its component; later pieces
	        // start at offset 0 of their component. Each piece may run to its component's Capacity.
	        first.WriterIndex = first.Capacity;
	        first.ReaderIndex = index - indices[componentId];
	        RudpBuffer buf = first;
	        
	        // Example with capacities 4 and 6 and decompose(2, 5): the first piece spans local
	        // [2,4), which is 2 readable bytes, so 3 remain. The next component starts at 0 with
	        // its writer set to 3, giving the pieces [2,4) and [0,3).
	        int bytesToSlice = length;
	        do {
	            int readableBytes = buf.ReadableBytes;
	            if(bytesToSlice <= readableBytes) {
	                // Last buffer
	                buf.WriterIndex = buf.ReaderIndex + bytesToSlice;
	                slice.Add(buf);
	                break;
	            }
	            
	            slice.Add(buf);
	            bytesToSlice -= readableBytes;
	            ++componentId;
	            
	            // Fetch the next component
	            buf = components[componentId].Duplicate();
	            buf.WriterIndex = buf.Capacity;
	            buf.ReaderIndex = 0;
	        } while(bytesToSlice > 0);
	
	        // slice the tail of the buffers
	        for(int i = 0; i < slice.Count; ++i) {
	            slice[i] = slice[i].Slice();
	        }
	        
	        return slice;
	    }
	
	    /** 给新的空的CompositeRudpBuffer设置装载数据  */
	    private void setComponents(List<RudpBuffer> newComponents) {
	    	lastAccessedComponentId = 0;
            components = new RudpBuffer[newComponents.Count];
	        for (int i = 0; i < components.Length; i++) {
	            RudpBuffer c = newComponents[i];
	            if(c.LittleEndian != LittleEndian) {
	                throw new ArgumentException("All buffers must have the same endianness.");
	            }
	            components[i] = c;
	        }
	        
	        // Prefix sums of capacities with one extra slot. For capacities 4 and 6, indices is
	        // [0, 4, 10]: component i covers [indices[i], indices[i+1]), and the last entry is
	        // Capacity. An empty list gives [0] and Capacity 0.
	        indices = new int[components.Length+1];
	        indices[0] = 0;
	        for (int i = 1; i <= components.Length; i++) {
	            indices[i] = indices[i-1] + components[i-1].Capacity;
	        }
	        
	        ReaderIndex = 0;
	        // The whole logical range starts out readable.
	        WriterIndex = Capacity;
	    }
	
	    public override bool LittleEndian
	    {
	    	get { return littleEndian; }
	    }
	    
	    public override int Capacity
	    {
	    	// The last prefix sum, which is the total of all component capacities.
	    	get { return indices[components.Length]; }
	    }

	    public override byte GetByte(int index)
	    {
	        int i = ComponentId(index);
	        // Example: with indices [0, 4, 10], index 5 lies in component 1 and is read there at
	        // local index 1.
	        return components[i].GetByte(index - indices[i]);
	    }
	
	    public override short GetInt16(int index)
	    {
	        int id = ComponentId(index);
	        // True when both bytes lie before the next component's start. For example, index 3
	        // with indices [0, 4, 10] gives 5 > 4, so the two bytes are read separately from
	        // components 0 and 1.
	        if(index + 2 <= indices[id + 1]) {
	            // the value is inside one component buffer
	            return components[id].GetInt16(index - indices[id]);
	        } else {
	            // 如果读取16位的低8位是最后一个SimpleBuffer里的数据，而高8位来自下一个SimpleBuffer
	            if(LittleEndian) {
	                return (short)((GetByte(index  ) & 0xff) | ((GetByte(index+1) & 0xff) << 8));
	            } else {
	                return (short)(((GetByte(index  ) & 0xff) << 8) | (GetByte(index+1) & 0xff));
	            }
	        }
	    }
	
	    public override int GetInt32(int index)
	    {
	        int i = ComponentId(index);
	        // A straddling value is split into two 16-bit halves, and each half may split again.
	        // At index 3 with indices [0, 4, 10], GetInt16(3) reads bytes 3 and 4 one at a time,
	        // and GetInt16(5) is served whole by component 1.
	        if(index + 4 <= indices[i + 1]) {
	            // the value is inside one component buffer
	            return components[i].GetInt32(index - indices[i]);
	        } else {
	            // the high one or two bytes might be in next component buffer.
	            if(LittleEndian) {
	                // The 0xffff masks drop the sign extension of each short, so the two halves
	                // combine without spreading 1-bits across the result.
	                return (int)((GetInt16(index  ) & 0xffff)      |
	                            ((GetInt16(index+2) & 0xffff) << 16));
	            } else {
	                return (int)(((GetInt16(index  ) & 0xffff) << 16) |
                            	(GetInt16(index+2) & 0xffff));
	            }
	        }
	    }
	
	    public override long GetInt64(int index)
	    {
	        int id = ComponentId(index);
	        if(index + 8 <= indices[id + 1]) {
	            return components[id].GetInt64(index - indices[id]);
	        } else {
	            // the high 1 ~ 7 bytes might be in the next component buffer.
	            if(LittleEndian) {
	                // 0xffffffffL treats each int as unsigned before widening, so a negative low
	                // half does not fill the high 32 bits.
	                return (GetInt32(index  ) & 0xffffffffL) |
	                      ((GetInt32(index+4) & 0xffffffffL) << 32);
	            } else {
	                return ((GetInt32(index  ) & 0xffffffffL) << 32) |
	                        (GetInt32(index+4) & 0xffffffffL);
	            }
	        }
	    }
	
		public override float GetFloat(int index)
	    {
			// The bytes are gathered with GetBytes, so a value that crosses a component boundary
			// is assembled whole before conversion.
			byte[] value = new byte[4];
			this.GetBytes(index, value, 0, 4);
			
			if (BitConverter.IsLittleEndian == LittleEndian)
				return BitConverter.ToSingle(value, 0);
			Array.Reverse(value);
			return BitConverter.ToSingle(value, 0);
	    }
	
	    public override double GetDouble(int index)
	    {
			byte[] value = new byte[8];
			this.GetBytes(index, value, 0, 8);
			
			if (BitConverter.IsLittleEndian == LittleEndian)
				return BitConverter.ToDouble(value, 0);
			Array.Reverse(value);
			return BitConverter.ToDouble(value, 0);
	    }
	    
	    public override void GetBytes(int index, byte[] dst, int dstIndex, int length)
	    {
	        int id = ComponentId(index);
	        // ComponentId runs first, so a negative or too-large index throws there. This check
	        // then catches a range that runs past Capacity or past the end of dst.
	        if(index > Capacity - length || dstIndex > dst.Length - length) {
	            throw new IndexOutOfRangeException();
	        }
	        
	        for (int i = id; length > 0; i++) {
	            RudpBuffer s = components[i];
	            int adjustment = indices[i];
	            // The number of bytes taken from this component is the lesser of what remains and
	            // what lies between index and the component's end. Example: with indices [0, 4,
	            // 10], index 2 and length 5 take 2 bytes from component 0, then 3 bytes from
	            // component 1 starting at local 0.
	            int localLength = Min(length, s.Capacity - (index - adjustment));
	            s.GetBytes(index - adjustment, dst, dstIndex, localLength);
	            index += localLength;
	            dstIndex += localLength;
	            length -= localLength;
	        }
	    }
	    
	    public override void SetByte(int index, byte value)
	    {
	        int i = ComponentId(index);
	        components[i].SetByte(index - indices[i], value);
	    }
	    
	    public override void SetInt16(int index, short value)
	    {
	        int id = ComponentId(index);
	        // Same boundary test as GetInt16; a straddling write falls back to single-byte writes
	        // in the buffer's order.
	        if(index + 2 <= indices[id + 1]) {
	            components[id].SetInt16(index - indices[id], value);
	        } else if(LittleEndian) {
	            SetByte(index  , (byte)value);
	            SetByte(index+1, (byte)((ushort)value >> 8));
	        } else {
	           SetByte(index  , (byte)((ushort)value >> 8));
	           SetByte(index+1, (byte)value);
	        }
	    }
	
	    public override void SetInt32(int index, int value)
	    {
	        int id = ComponentId(index);
	        if(index + 4 <= indices[id + 1]) {
	            // the value is inside one component buffer
	            components[id].SetInt32(index - indices[id], value);
	        } else if(LittleEndian) {
	            SetInt16(index  , (short)value);
	            // Casting to uint makes the shift logical, so the high half is taken without sign
	            // fill.
	            SetInt16(index+2, (short)((uint)value >> 16));
	        } else {
	            SetInt16(index  , (short)((uint)value >> 16));
	            SetInt16(index+2, (short)value);
	        }
	    }
	
	    public override void SetInt64(int index, long value)
	    {
	        int id = ComponentId(index);
	        if(index + 8 <= indices[id + 1]) {
	            components[id].SetInt64(index - indices[id], value);
	        } else if(LittleEndian) {
	            SetInt32(index  , (int)value);
	            SetInt32(index+4, (int)((ulong)value >> 32));
	        } else {
	            SetInt32(index  , (int)((ulong)value >> 32));
	            SetInt32(index+4, (int)value);
	        }
	    }
	    
	    public override void SetFloat(int index, float value)
	    {
			byte[] bytes = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian != LittleEndian)
				Array.Reverse(bytes);
			
			// SetBytes spreads the bytes over components when the value crosses a boundary.
			this.SetBytes(index, bytes, 0, bytes.Length);
	    }
	    
	    public override void SetDouble(int index, double value)
	    {
			byte[] bytes = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian != LittleEndian)
				Array.Reverse(bytes);
			
			this.SetBytes(index, bytes, 0, bytes.Length);
	    }
	    
	    public override void SetBytes(int index, byte[] src, int srcIndex, int length)
	    {
	    	int id = ComponentId(index);
	    	if(index > Capacity - length || srcIndex > src.Length - length) {
	            throw new IndexOutOfRangeException();
	        }
	    	
	        int i = id;
	        // Same per-component loop as GetBytes, but writing instead of reading; i advances one
	        // component per pass.
	        while(length > 0) {
	            RudpBuffer s = components[i];
	            int adjustment = indices[i];
	            int localLength = Min(length, s.Capacity - (index - adjustment));
	            s.SetBytes(index - adjustment, src, srcIndex, localLength);
	            index += localLength;
	            srcIndex += localLength;
	            length -= localLength;
	            i ++;
	        }
	    }
	
	    private int Min(int v1, int v2) {
	        return v1 < v2 ? v1 : v2;
	    }
	    
	    /// <summary>
	    /// Checks the cached component first, then scans right or left from it. Example: with
	    /// indices [0, 4, 10] and cache 0, index 7 scans right and caches 1; a later index 2 scans
	    /// left back to 0. An index below 0, or at or beyond Capacity, finds no component and
	    /// throws.
	    /// </summary>
	    private int ComponentId(int index) {
	        int lastComponentId = lastAccessedComponentId;
	        if (index >= indices[lastComponentId]) {
	            if (index < indices[lastComponentId + 1]) {
	                return lastComponentId;
	            }
	
	            // Search right
	            for(int i = lastComponentId + 1; i < components.Length; i++) {
	                if(index < indices[i + 1]) {
	                    lastAccessedComponentId = i;
	                    return i;
	                }
	            }
	        } else {
	            // Search left
	            for (int i = lastComponentId - 1; i >= 0; i--) {
	                if (index >= indices[i]) {
	                    lastAccessedComponentId = i;
	                    return i;
	                }
	            }
	        }

	        throw new IndexOutOfRangeException();
	    }
	    
	    /// <summary>
	    /// Nothing to grow here; capacity is fixed by the components.
	    /// </summary>
	    protected override void EnsureWritableBytes(int minWritableBytes)
	    {
	    }

	    public override RudpBuffer Duplicate()
	    {
	        // The duplicate gets its own components and indices arrays but shares the component
	        // buffers, and it starts with the same reader and writer indices.
	        RudpBuffer duplicate = new CompositeRudpBuffer(this);
	        duplicate.ReaderIndex = ReaderIndex;
	        duplicate.WriterIndex = WriterIndex;
	        return duplicate;
	    }

	    public override RudpBuffer Copy(int index, int length)
	    {
	        int componentId = ComponentId(index);
	        // ComponentId has already rejected a bad start; this check covers ranges that end past
	        // Capacity.
	        if(index > Capacity - length) {
	            throw new IndexOutOfRangeException();
	        }
	        
	        // Composite非常量buffer，复制需要，直接创建为数组byte[]
	        byte[] copiedArray = new byte[length];
	        // The result is one ByteRudpBuffer over new bytes, whatever the number of components,
	        // so later writes on either side are not shared.
	        CopyTo(index, length, componentId, copiedArray);
		
	        return new ByteRudpBuffer(LittleEndian, copiedArray);
	    }
	    
	    /**
	     * Copy bytes interval [index, index+length) to dst byte array,
	     * beginning at constant index of ComponentBuffer array.
	    */
	    private void CopyTo(int index, int length, int componentId, byte[] dst)
	    {
	        int dstIndex = 0;
	        int i = componentId;

	        while (length > 0) {
	            RudpBuffer s = components[i];
	            int adjustment = indices[i];
	            int localLength = Min(length, s.Capacity - (index - adjustment));
	            s.GetBytes(index - adjustment, dst, dstIndex, localLength);
	            index += localLength;
	            dstIndex += localLength;
	            length -= localLength;
	            i ++;
	        }
	    }

		/**
		 * 返回当前buffer中一部分的引用。底层是将Composite<SimpleBuffer>拆分为两层之后，
		 * 返回其引用对象。引用[index, index+length)范围内的数据。
		 */
	    public override RudpBuffer Slice(int index, int length) {
	        // At index 0 the range check is skipped here and left to decompose, which throws when
	        // length exceeds Capacity.
	        if (index == 0) {
	            if (length == 0) {
	                return RudpBuffers.EMPTY_BUFFER;
	            }
	        } else {
	            if ((index < 0) || (index > Capacity - length)) {
	                throw new IndexOutOfRangeException();
	            }
	            if (length == 0) {
	                return RudpBuffers.EMPTY_BUFFER;
	            }
	        }

	        List<RudpBuffer> slice = decompose(index, length);
	        switch(slice.Count) {
	        case 0:
	            return RudpBuffers.EMPTY_BUFFER;
	        case 1:
	            // A range that falls inside one component is returned as that component's piece
	            // alone, without a composite wrapper.
	            return slice[0];
	        default:
	            return new CompositeRudpBuffer(LittleEndian, slice);
	        }
	    }
	
	    public override SimpleBuffer toSimpleBuffer(int index, int length) {
	        if(index + length > Capacity) {
	            throw new IndexOutOfRangeException();
	        }
	        
	        // With a single component, its own toSimpleBuffer is used directly, since its offset
	        // is 0 and no bytes need gathering.
	        if(components.Length ==1 ) {
	            return components[0].toSimpleBuffer(index, length);
	        }
	        
	        // 为了将拷贝的byte集中到一个数组，并用SimpleBuffer进行包装的话，
	        // 只能重新创建一个byte数组，不然eg：TcpProtocol，输出bytes会等不到数组长度。
	        byte[] byteArray = new byte[length];

	        int componentId = ComponentId(index);
	        List<SimpleBuffer> copyBufferList = new List<SimpleBuffer>(components.Length);

	        // Per-component views of the range are collected first, using the same local-length
	        // rule as GetBytes, and are then copied into byteArray in order.
	        for (int i = componentId; length > 0; i++) {
	            RudpBuffer s = components[i];
	            int adjustment = indices[i];
	            int localLength = Min(length, s.Capacity - (index - adjustment));
	            copyBufferList.Add(s.toSimpleBuffer(index - adjustment, localLength));
	            index += localLength;
	            length -= localLength;
	        }
	        
	        // 整合SimpleBuffer列表
	        int offset = 0;
	        foreach(SimpleBuffer sb in copyBufferList) {
	        	Array.Copy(sb.Bytes, sb.Offset, byteArray, offset, sb.Length);
	        	offset += sb.Length; 	
	        }
	        
	        return new SimpleBuffer(byteArray, 0, byteArray.Length);
	    }
	
	    
	    public override string ToString ()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("CompositeRudpBuffer[");
			sb.Append("simpleBuffer=");
			sb.Append(toSimpleBuffer().ToString());
			sb.Append(", littleEndian=");
			sb.Append(littleEndian);
			sb.Append(", readerIndex=");
			sb.Append(ReaderIndex);
			sb.Append(", writerIndex=");
			sb.Append(WriterIndex);
			sb.Append(", components=[");
			foreach(RudpBuffer component in components) {
				sb.Append(component.ToString());
				sb.Append(", ");				
			}
			sb.Append("]]");
			
			return sb.ToString();
		}

	    public override byte[] getDataBytes()
	    {
            // There is no single backing array to return, so this always throws.
            throw new NotSupportedException();
        }
	}
}
