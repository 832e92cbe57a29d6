/*
 * Writes and reads primitives, byte arrays and strings on a MemoryStream in a fixed binary layout.
 * Numbers go through BitConverter, so byte order is the machine's. Strings are stored as UTF-16
 * code units after a short byte count. The stream holds no field markers, so each Read must be
 * called in the same order and with the same type as its matching Write. Most methods reuse the
 * static _bytes field.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class RecordHelper
{
    /// <summary>
    /// Scratch array that most calls reassign. Read methods allocate a new array each time, so an
    /// array returned by ReadBytes is not overwritten by later calls.
    /// </summary>
    private static byte[] _bytes;

    #region 写入robot
    public static void WriteBool(MemoryStream stream, bool value)
    {
        stream.WriteByte((byte)(value ? 1 : 0));
    }

    public static void WriteByte(MemoryStream stream, byte value)
    {
        stream.WriteByte(value);
    }
    /// <summary>
    /// The Int16, Int32 and Int64 names are aliases of Short, Int and Long and produce identical
    /// bytes.
    /// </summary>
    public static void WriteInt16(MemoryStream stream, short value)
    {
        WriteShort(stream, value);
    }
    public static void WriteShort(MemoryStream stream, short value)
    {
        stream.Write(BitConverter.GetBytes(value), 0, 2);
    }
    public static void WriteInt32(MemoryStream stream, int value)
    {
        WriteInt(stream, value);
    }
    public static void WriteInt(MemoryStream stream, int value)
    {
        stream.Write(BitConverter.GetBytes(value), 0, 4);
    }
    public static void WriteInt64(MemoryStream stream, long value)
    {
        WriteLong(stream, value);
    }
    public static void WriteLong(MemoryStream stream, long value)
    {
        stream.Write(BitConverter.GetBytes(value), 0, 8);
    }

    public static void WriteFloat(MemoryStream stream, float value)
    {
        stream.Write(BitConverter.GetBytes(value), 0, 4);
    }

    public static void WriteDouble(MemoryStream stream, double value)
    {
        stream.Write(BitConverter.GetBytes(value), 0, 8);
    }
    public static void WriteBitArray(MemoryStream stream, System.Collections.BitArray value)
    {
        _bytes = Toolkit.BitArrayToByteArray(value);
        // The byte count is stored in a single byte, so the array must fit in 255 bytes;
        // ReadBitArray reads the count the same way.
        stream.WriteByte((byte)_bytes.Length);
        stream.Write(_bytes, 0, _bytes.Length);
    }
    public static void WriteBytes(MemoryStream stream, byte[] value)
    {
        _bytes = value;
        // A null array is written as length 0, the same as an empty one, and ReadBytes returns
        // null for both.
        if (_bytes == null)
        {
            WriteInt(stream, 0);
            return;
        }
        WriteInt(stream, _bytes.Length);
        stream.Write(_bytes, 0, _bytes.Length);
    }

    public static void WriteString(MemoryStream stream, string value)
    {
        // Null and empty strings both become a length of 0, which ReadString reads back as
        // string.Empty.
        if (string.IsNullOrEmpty(value))
        {
            WriteShort(stream, 0);
            return;
        }
        _bytes = GetBytes(value);
        // The prefix is a byte count of two per char, so "ab" writes 4 followed by 4 bytes. The
        // count must fit in a short, which allows up to 16383 chars.
        WriteShort(stream, (short)_bytes.Length);
        stream.Write(_bytes, 0, _bytes.Length);
    }

    public static void WriteStringArray(MemoryStream stream, string[] value)
    {
        if (value == null || value.Length == 0)
        {
            WriteShort(stream, 0);
            return;
        }
        // Null and empty arrays both write a count of 0, which ReadStringArray returns as null. A
        // null element goes through WriteString and reads back as string.Empty.
        WriteShort(stream, (short)value.Length);
        foreach (var str in value)
        {
            WriteString(stream, str);
        }
    }
    #endregion

    #region 读取robot
    public static bool ReadBool(MemoryStream stream)
    {
        // Any nonzero byte reads as true. At the end of the stream ReadByte returns -1, which also
        // reads as true.
        return stream.ReadByte() == 0 ? false : true;
    }

    public static byte ReadByte(MemoryStream stream)
    {
        return (byte)stream.ReadByte();
    }
    public static short ReadInt16(MemoryStream stream)
    {
        return ReadShort(stream);
    }
    public static short ReadShort(MemoryStream stream)
    {
        _bytes = new byte[2];
        // If fewer than 2 bytes remain, the missing ones stay zero in the new array and the value
        // is built from them; the other fixed-size reads behave the same way.
        stream.Read(_bytes, 0, 2);

        return BitConverter.ToInt16(_bytes, 0);
    }
    public static int ReadInt32(MemoryStream stream)
    {
        return ReadInt(stream);
    }
    public static int ReadInt(MemoryStream stream)
    {
        _bytes = new byte[4];
        stream.Read(_bytes, 0, 4);

        return BitConverter.ToInt32(_bytes, 0);
    }
    public static long ReadInt64(MemoryStream stream)
    {
        return ReadLong(stream);
    }
    public static long ReadLong(MemoryStream stream)
    {
        _bytes = new byte[8];
        stream.Read(_bytes, 0, 8);

        return BitConverter.ToInt64(_bytes, 0);
    }

    public static float ReadFloat(MemoryStream stream)
    {
        _bytes = new byte[4];
        stream.Read(_bytes, 0, 4);

        return BitConverter.ToSingle(_bytes, 0);
    }

    public static double ReadDouble(MemoryStream stream)
    {
        _bytes = new byte[8];
        stream.Read(_bytes, 0, 8);

        return BitConverter.ToDouble(_bytes, 0);
    }
    public static System.Collections.BitArray ReadBitArray(MemoryStream stream)
    {
        // The count is one byte, matching WriteBitArray.
        var size = (int)ReadByte(stream);
        _bytes = new byte[size];
        stream.Read(_bytes, 0, size);

        return new System.Collections.BitArray(_bytes);
    }
    public static byte[] ReadBytes(MemoryStream stream)
    {
        var size = ReadInt(stream);
        // A zero length returns null, not an empty array.
        if (size == 0)
        {
            return null;
        }
        _bytes = new byte[size];
        stream.Read(_bytes, 0, size);

        return _bytes;
    }

    public static string ReadString(MemoryStream stream)
    {
        var size = ReadShort(stream);

        // A size of zero or less returns string.Empty without reading further bytes.
        if (size <= 0) return string.Empty;
        _bytes = new byte[size];
        stream.Read(_bytes, 0, size);
        return GetString(_bytes);
    }

    public static string[] ReadStringArray(MemoryStream stream)
    {
        var size = (int)ReadShort(stream);
        if (size == 0)
        {
            return null;
        }
        var list = new string[size];
        // Strings are filled from first to last, matching the order WriteStringArray writes them.
        for (int i = 0; i < size; i++)
        {
            list[i] = ReadString(stream);
        }

        return list;
    }
    #endregion


    public static byte[] GetBytes(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new byte[0];
        }
        // Copies the raw UTF-16 chars at 2 bytes per char in the machine's byte order; for
        // example, "ab" becomes 4 bytes. GetString reverses this.
        var bytes = new byte[str.Length * 2];
        Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    /// <summary>
    /// UTF-8 variant; WriteString does not use it.
    /// </summary>
    public static byte[] GetUTF8Bytes(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new byte[0];
        }
        return System.Text.Encoding.UTF8.GetBytes(str);
    }

    public static string GetString(byte[] bytes)
    {
        // The byte count must be even, as GetBytes produces, because each pair of bytes becomes
        // one char.
        var str = new char[bytes.Length / 2];
        Buffer.BlockCopy(bytes, 0, str, 0, bytes.Length);
        string value = new string(str);
        return value;
    }

    public static string GetUTF8String(byte[] bytes)
    {
        return System.Text.Encoding.UTF8.GetString(bytes);
    }
}
