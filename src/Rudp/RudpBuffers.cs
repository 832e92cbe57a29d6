/*
 * Factory methods that build RudpBuffer instances: fixed buffers, growable buffers, wrappers
 * around caller arrays, and views that join several arrays or buffers. Empty inputs collapse to
 * the shared EMPTY_BUFFER, and a single usable input is returned on its own instead of being
 * placed inside a composite. The multi-input overloads gather their parts into a list, and the
 * private CompositeBuffer picks the final shape from how many parts remain.
 */
using System;
using System.Collections.Generic;

namespace Rudp
{
    public class RudpBuffers
    {

        /// <summary>
        /// Shared zero-capacity buffer returned for every empty result; callers get the same
        /// instance each time.
        /// </summary>
        public static readonly RudpBuffer EMPTY_BUFFER = new ByteRudpBuffer(true, 0);

        // buffer

        public static RudpBuffer Buffer(bool littleEndian, int capacity)
        {
            if (capacity == 0)
            {
                return EMPTY_BUFFER;
            }
            return new ByteRudpBuffer(littleEndian, capacity);
        }

        /// <summary>
        /// estimatedLength only sets the starting capacity; the buffer doubles on demand, and zero
        /// is allowed because growth starts from 1.
        /// </summary>
        public static RudpBuffer DynamicBuffer(bool littleEndian, int estimatedLength)
        {
            return new DynamicRudpBuffer(littleEndian, estimatedLength);
        }

        // wrapped buffer

        public static RudpBuffer WrappedBuffer(bool littleEndian, byte[] data)
        {
            if (data.Length == 0)
            {
                return EMPTY_BUFFER;
            }
            return new ByteRudpBuffer(littleEndian, data);
        }

        public static RudpBuffer WrappedBuffer(bool littleEndian, byte[] data, int offset, int length)
        {
            if (length == 0)
            {
                return EMPTY_BUFFER;
            }
            // The whole-array case needs no offset, so it skips the sliced view and wraps the
            // array directly.
            if (offset == 0 && length == data.Length)
            {
                return WrappedBuffer(littleEndian, data);
            }

            // The view starts at offset within the wrapped array; e.g. offset 2 and length 3 over
            // a 10-byte array expose bytes 2 through 4 as indices 0 through 2.
            return new SlicedRudpBuffer(WrappedBuffer(littleEndian, data), offset, length);
        }

        public static RudpBuffer WrappedBuffer(bool littleEndian, params byte[][] datas)
        {
            switch (datas.Length)
            {
                case 0:
                    break;
                case 1:
                    if (datas[0].Length > 0)
                    {
                        return WrappedBuffer(littleEndian, datas[0]);
                    }
                    // A lone empty array falls through to EMPTY_BUFFER.
                    break;
                default:
                    List<RudpBuffer> components = new List<RudpBuffer>(datas.Length);
                    foreach (byte[] data in datas)
                    {
                        if (data == null)
                        {
                            // The first null entry ends the scan, so arrays after it are left out;
                            // empty arrays are only skipped.
                            break;
                        }
                        else if (data.Length > 0)
                        {
                            components.Add(WrappedBuffer(littleEndian, data));
                        }
                    }
                    return CompositeBuffer(littleEndian, components);
            }
            return EMPTY_BUFFER;
        }

        public static RudpBuffer WrappedBuffer(params RudpBuffer[] buffers)
        {
            switch (buffers.Length)
            {
                case 0:
                    break;
                case 1:
                    // A single buffer yields a view of just its unread bytes, so later cursor
                    // moves on the source do not change the result.
                    if (buffers[0].Readable)
                    {
                        return buffers[0].Slice(buffers[0].ReaderIndex, buffers[0].ReadableBytes);
                    }
                    break;
                default:
                    bool littleEndian = false;
                    List<RudpBuffer> components = new List<RudpBuffer>(buffers.Length);
                    for (int i = 0; i < buffers.Length; i++)
                    {
                        RudpBuffer b = buffers[i];
                        if (b == null)
                        {
                            // As with the array overload, a null entry stops the gathering and
                            // later buffers are ignored.
                            break;
                        }
                        if (b.Readable)
                        {
                            // Byte order is taken from the first readable buffer; unreadable
                            // buffers before it are skipped.
                            if (components.Count == 0)
                            {
                                littleEndian = b.LittleEndian;
                            }
                            else if (littleEndian != b.LittleEndian)
                            {
                                throw new ArgumentException("inconsistent byte order");
                            }

                            // A composite input is expanded into parts covering its
                            // reader-to-writer range through decompose instead of being nested
                            // inside the new composite.
                            if (b is CompositeRudpBuffer)
                            {
                                components.AddRange(((CompositeRudpBuffer)b).decompose(b.ReaderIndex, b.WriterIndex));
                            }
                            else
                            {
                                components.Add(b.Slice(b.ReaderIndex, b.ReadableBytes));
                            }
                        }
                    }
                    // If no buffer was readable the list is empty and littleEndian keeps its
                    // default, which does not matter because EMPTY_BUFFER is returned.
                    return CompositeBuffer(littleEndian, components);
            }
            return EMPTY_BUFFER;
        }

        /// <summary>
        /// Zero parts give EMPTY_BUFFER and one part is returned as is, so callers cannot assume
        /// the result is a CompositeRudpBuffer.
        /// </summary>
        private static RudpBuffer CompositeBuffer(bool littleEndian, List<RudpBuffer> components)
        {
            switch (components.Count)
            {
                case 0:
                    return EMPTY_BUFFER;
                case 1:
                    return components[0];
                default:
                    return new CompositeRudpBuffer(littleEndian, components);
            }
        }

    }
}
