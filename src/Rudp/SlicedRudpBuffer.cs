/*
 * Presents a fixed-length window of another RudpBuffer as a buffer indexed from zero. Each
 * accessor checks the index against the window length, adds the window's start offset and forwards
 * the call to the wrapped buffer, so reads and writes go straight to the parent's storage. The
 * window never grows, and every nested slice points straight at the same parent.
 */
using System;
using System.Text;

namespace Rudp
{
    public class SlicedRudpBuffer : RudpBuffer
    {

        private readonly RudpBuffer buffer;
        /// <summary>
        /// Start of the window inside the wrapped buffer, added to every index before forwarding.
        /// </summary>
        private readonly int adjustment;
        /// <summary>
        /// Window size; it serves as the capacity and the upper bound of every index check.
        /// </summary>
        private readonly int length;

        /// <summary>
        /// The window must fit inside the parent's capacity; e.g. index 6 and length 5 over a
        /// 10-byte parent throws, because 11 &gt; 10.
        /// </summary>
        public SlicedRudpBuffer(RudpBuffer buffer, int index, int length)
        {
            if (index < 0 || index > buffer.Capacity)
            {
                throw new System.IndexOutOfRangeException();
            }
            if (index + length > buffer.Capacity)
            {
                throw new System.IndexOutOfRangeException();
            }
            this.buffer = buffer;
            this.adjustment = index;
            this.length = length;
            // WriterIndex starts at the window end, so the whole window counts as readable right
            // after construction.
            this.WriterIndex = length;
        }

        public override int Capacity
        {
            get { return this.length; }
        }

        public override bool LittleEndian
        {
            get { return buffer.LittleEndian; }
        }

        public override byte GetByte(int index)
        {
            CheckIndex(index, 1);
            // The parent checks its own bounds again after the offset is added.
            return buffer.GetByte(index + adjustment);
        }

        public override short GetInt16(int index)
        {
            CheckIndex(index, 2);
            return buffer.GetInt16(index + adjustment);
        }

        public override int GetInt32(int index)
        {
            CheckIndex(index, 4);
            return buffer.GetInt32(index + adjustment);
        }

        public override long GetInt64(int index)
        {
            CheckIndex(index, 8);
            return buffer.GetInt64(index + adjustment);
        }

        public override float GetFloat(int index)
        {
            CheckIndex(index, 4);
            return buffer.GetFloat(index + adjustment);
        }

        public override double GetDouble(int index)
        {
            CheckIndex(index, 8);
            return buffer.GetDouble(index + adjustment);
        }

        public override void GetBytes(int index, byte[] dst, int dstIndex, int length)
        {
            CheckIndex(index, length);
            buffer.GetBytes(index + adjustment, dst, dstIndex, length);
        }

        public override void SetByte(int index, byte value)
        {
            CheckIndex(index, 1);
            buffer.SetByte(index + adjustment, value);
        }

        public override void SetInt16(int index, short value)
        {
            CheckIndex(index, 2);
            buffer.SetInt16(index + adjustment, value);
        }

        public override void SetInt32(int index, int value)
        {
            CheckIndex(index, 4);
            buffer.SetInt32(index + adjustment, value);
        }

        public override void SetInt64(int index, long value)
        {
            CheckIndex(index, 8);
            buffer.SetInt64(index + adjustment, value);
        }

        public override void SetFloat(int index, float value)
        {
            CheckIndex(index, 4);
            buffer.SetFloat(index + adjustment, value);
        }

        public override void SetDouble(int index, double value)
        {
            CheckIndex(index, 8);
            buffer.SetDouble(index + adjustment, value);
        }

        public override void SetBytes(int index, byte[] src, int srcIndex, int length)
        {
            CheckIndex(index, length);
            buffer.SetBytes(index + adjustment, src, srcIndex, length);
        }

        /// <summary>
        /// Because nothing grows, a Write past the window end is rejected by CheckIndex inside the
        /// following Set call.
        /// </summary>
        protected override void EnsureWritableBytes(int minWritableBytes)
        {
            // no expandable.
        }

        /// <summary>
        /// Copies both cursors so the duplicate starts where this one is, but later moves are
        /// independent; the bytes are shared.
        /// </summary>
        public override RudpBuffer Duplicate()
        {
            SlicedRudpBuffer duplicate = new SlicedRudpBuffer(buffer, adjustment, length);
            duplicate.ReaderIndex = this.ReaderIndex;
            duplicate.WriterIndex = this.WriterIndex;
            return duplicate;
        }

        public override RudpBuffer Copy(int index, int length)
        {
            CheckIndex(index, length);
            // The parent builds the copy, so the result type is whatever the parent's Copy
            // returns.
            return buffer.Copy(index + adjustment, length);
        }

        public override RudpBuffer Slice(int index, int length)
        {
            CheckIndex(index, length);
            if (length == 0)
            {
                return RudpBuffers.EMPTY_BUFFER;
            }

            // Offsets are summed so a nested slice wraps the parent directly; e.g. a slice at 10
            // sliced again at 4 becomes a view at 14 of the parent.
            return new SlicedRudpBuffer(buffer, index + adjustment, length);
        }

        public override SimpleBuffer toSimpleBuffer(int index, int length)
        {
            CheckIndex(index, length);
            return buffer.toSimpleBuffer(index + adjustment, length);
        }

        public override byte[] getDataBytes()
        {
            // The view does not own an array, so it cannot return its bytes through this method.
            throw new NotSupportedException();
        }

        public override String ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SlicedRudpBuffer[");
            builder.Append("simpleBuffer=");
            builder.Append(toSimpleBuffer().ToString());
            builder.Append(", readerIndex=");
            builder.Append(ReaderIndex);
            builder.Append(", writerIndex=");
            builder.Append(WriterIndex);
            builder.Append(", adjustment=");
            builder.Append(adjustment);
            builder.Append(", length=");
            builder.Append(length);
            builder.Append(", wrappedBuffer=");
            builder.Append(buffer.ToString());
            builder.Append("]");
            return builder.ToString();
        }

        /// <summary>
        /// Checks the range against the window length; e.g. with capacity 6, start 4 and length 2
        /// passes, while start 4 and length 3 throws because 7 &gt; 6.
        /// </summary>
        private void CheckIndex(int startIndex, int length)
        {
            if (length < 0)
            {
                throw new ArgumentException("length is negative: " + length);
            }
            if (startIndex < 0)
            {
                throw new IndexOutOfRangeException();
            }
            if (startIndex + length > Capacity)
            {
                throw new IndexOutOfRangeException();
            }
        }
    }
}
