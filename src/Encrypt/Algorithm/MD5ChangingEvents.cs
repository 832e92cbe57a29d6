/*
 * Two EventArgs types that each hold their own copy of a byte payload, built from either a byte
 * array or a string; the second type also stores a caller-supplied string in FingerPrint.
 */
using System;

namespace Encrypt.Algorithm
{
    public class MD5ChangingEventArgs:EventArgs
    {
        public readonly Byte[] NewData;

        public MD5ChangingEventArgs(Byte[] data)
        {
            // Copying element by element means later edits to the caller's array do not show in
            // NewData; a null array throws here.
            Byte[] datacopy = new Byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                datacopy[i] = data[i];
            }
            NewData = datacopy;
        }
        public MD5ChangingEventArgs(string data)
        {
            // Each char is cast to byte, keeping only its low 8 bits, so 'A' (65) stays 65 but a
            // char with code 256 becomes 0; this is not a UTF-8 encoding.
            Byte[] datacopy = new Byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                datacopy[i] = (byte)data[i];
            }
            NewData = datacopy;
        }
    }

    public class MD5ChangedEventArgs:EventArgs
    {
        // Fields
        public readonly byte[] NewData;
        public readonly string FingerPrint;


        public MD5ChangedEventArgs(byte[] data,string HashedValue)
        {
            Byte[] datacopy = new Byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                datacopy[i] = data[i];
            }
            NewData = datacopy;
            // FingerPrint is stored exactly as given, never computed from or checked against the
            // data.
            FingerPrint = HashedValue;
        }
        public MD5ChangedEventArgs(string data, string HashedValue)
        {
            // Same per-char truncation to the low 8 bits as the string constructor of
            // MD5ChangingEventArgs.
            Byte[] datacopy = new Byte[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                datacopy[i] = (byte)data[i];
            }
            NewData = datacopy;
            FingerPrint = HashedValue;
        }
    }
}
