/*
 * Encrypts and decrypts byte buffers and a few primitive values with XXTEA, packing bytes
 * little-endian into 32-bit words. The byte overloads of BiteBuffer append the original byte count
 * as an extra trailing word before encrypting. DebiteBuffer reads that word back after decrypting
 * to drop the padding, so output from one side can only be read by the other. Without an explicit
 * key, both sides use the UTF-8 bytes of a constant, built once and cached in a static field.
 */
using System;
using System.Text;
using System.Security.Cryptography;

class BufferBite
{
    const string _byteString = "BYTE_KEY_PLACEHOLDER";
    public const string TableDataByteString = "TABLE_DATA_KEY_PLACEHOLDER";
    static byte[] _byteskey = null;

    /// <summary>
    /// Built on first read and reused, so every call without a key shares one byte array.
    /// </summary>
    static byte[] KeyBytes
    {
        get
        {
            if (_byteskey == null)
            {
                _byteskey = RecordHelper.GetUTF8Bytes(_byteString);
            }
            return _byteskey;
        }
    }

    public static byte[] Bite(long Data)
    {
        return BiteBuffer(BitConverter.GetBytes(Data));
    }
    public static byte[] Bite(float Data)
    {
        return BiteBuffer(BitConverter.GetBytes(Data));
    }

    public static byte[] Bite(string Data)
    {
        return BiteBuffer(RecordHelper.GetUTF8Bytes(Data));
    }

    /// <summary>
    /// The typed readers expect the decrypted buffer to be at least the type's width, for example 8
    /// bytes for a value written by Bite(long).
    /// </summary>
    public static string DebiteString(byte[] Data)
    {
        return RecordHelper.GetUTF8String(DebiteBuffer(Data));
    }

    public static short DebiteShort(byte[] Data)
    {
        return BitConverter.ToInt16(DebiteBuffer(Data), 0);
    }

    public static int DebiteInt(byte[] Data)
    {
        return BitConverter.ToInt32(DebiteBuffer(Data), 0);
    }

    public static long DebiteLong(byte[] Data)
    {
        return BitConverter.ToInt64(DebiteBuffer(Data), 0);
    }

    public static float DebiteFloat(byte[] Data)
    {
        return BitConverter.ToSingle(DebiteBuffer(Data), 0);
    }

    /// <summary>
    /// Empty input comes back as the same array, unencrypted. Otherwise 5 bytes become 2 data words
    /// plus a length word, so the output is 12 bytes.
    /// </summary>
    public static byte[] BiteBuffer(byte[] Data)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        else
        {
            return ToByteArray(BiteBuffer(ToUInt32Array(Data, true), ToUInt32Array(KeyBytes, false)), false);
        }
    }

    /// <summary>
    /// The ciphertext already carries the length word, so no extra word is added here. For example,
    /// 12 bytes give 3 words, and a last word of 5 yields 5 bytes.
    /// </summary>
    public static byte[] DebiteBuffer(byte[] Data)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        else
        {
            return ToByteArray(DebiteBuffer(ToUInt32Array(Data, false), ToUInt32Array(KeyBytes, false)), true);
        }
    }

    public static byte[] BiteBuffer(byte[] Data, string Key)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        else
        {
            return ToByteArray(BiteBuffer(ToUInt32Array(Data, true), ToUInt32Array(RecordHelper.GetUTF8Bytes(Key), false)), false);
        }
    }

    public static byte[] DebiteBuffer(byte[] Data, string Key)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        else
        {
            return ToByteArray(DebiteBuffer(ToUInt32Array(Data, false), ToUInt32Array(RecordHelper.GetUTF8Bytes(Key), false)), true);
        }
    }

    public static byte[] BiteBuffer(byte[] Data, byte[] Key)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        else
        {
            return ToByteArray(BiteBuffer(ToUInt32Array(Data, true), ToUInt32Array(Key, false)), false);
        }
    }

    public static byte[] DebiteBuffer(byte[] Data, byte[] Key)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        else
        {
            return ToByteArray(DebiteBuffer(ToUInt32Array(Data, false), ToUInt32Array(Key, false)), true);
        }
    }

    // XXTEA encryption
    public static uint[] BiteBuffer(uint[] v, uint[] k)
    {
        // n is the index of the last word. Arrays under two words are returned unchanged, but the
        // byte overloads always produce at least two words.
        int n = v.Length - 1;

        if (n < 1)
        {
            return v;
        }
        // Keys shorter than four words are zero-padded. The index p & 3 ^ e stays in 0..3, so
        // words past the fourth are never read.
        if (k.Length < 4)
        {
            uint[] Key = new uint[4];

            k.CopyTo(Key, 0);
            k = Key;
        }

        uint z = v[n], y = v[0], delta = 0x9E3779B9, sum = 0, e;
        uint p;
        int q;

        // Fewer words get more rounds: 3 words give 6 + 52 / 3 = 23 rounds.
        q = 6 + 52 / (n + 1);

        while (q-- > 0)
        {
            sum += delta;
            // e mixes the round sum into which key word each position uses.
            e = sum >> 2 & 3;

            for (p = 0; p < n; p++)
            {
                y = v[p + 1];
                z = v[p] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
            }

            // The last word is mixed after the loop, with p equal to n and the updated first word
            // as y.
            y = v[0]; z = v[n] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
        }

        return v;
    }

    // XXTEA decryption
    public static uint[] DebiteBuffer(uint[] v, uint[] k)
    {
        int n = v.Length - 1;

        if (n < 1)
        {
            return v;
        }
        if (k.Length < 4)
        {
            uint[] Key = new uint[4];

            k.CopyTo(Key, 0);
            k = Key;
        }

        uint z = v[n], y = v[0], delta = 0x9E3779B9, sum, e;
        uint p;
        int q;

        q = 6 + 52 / (n + 1);
        // The product wraps to 32 bits and equals sum after the final encryption round, so
        // counting down by delta reaches exactly zero after q rounds.
        sum = (uint)(q * delta);

        while (sum != 0)
        {
            e = sum >> 2 & 3;

            // Words are processed last to first, undoing the forward pass in reverse.
            for (p = (uint)n; p > 0; p--)
            {
                z = v[p - 1];
                y = v[p] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
            }

            z = v[n];
            y = v[0] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
            sum -= delta;
        }

        return v;
    }

    static uint[] ToUInt32Array(byte[] Data, bool IncludeLength)
    {
        // This is the word count rounded up, so 5 bytes need 2 words.
        int n = (((Data.Length & 3) == 0) ? (Data.Length >> 2) : ((Data.Length >> 2) + 1));
        uint[] Result;

        if (IncludeLength)
        {
            Result = new uint[n + 1];
            Result[n] = (uint)Data.Length;
        }
        else
        {
            Result = new uint[n];
        }

        n = Data.Length;

        for (int i = 0; i < n; ++i)
        {
            // Byte i lands in word i / 4 at bit offset 8 * (i % 4); padding bytes stay zero.
            Result[i >> 2] |= (uint)Data[i] << ((i & 3) << 3);
        }

        return Result;
    }

    static byte[] ToByteArray(uint[] Data, bool IncludeLength)
    {
        int n;

        if (IncludeLength)
        {
            // The real length is taken from the last word, for example 5, which drops the padding
            // and the length word itself.
            n = (int)Data[Data.Length - 1];
        }
        else
        {
            // Without a length word, every byte of every word is emitted.
            n = Data.Length << 2;
        }

        byte[] Result = new byte[n];

        for (int i = 0; i < n; ++i)
        {
            Result[i] = (byte)(Data[i >> 2] >> ((i & 3) << 3));
        }

        return Result;
    }
}
