/*
 * Encodes and decodes primitive fields, strings and macros to and from a RudpBuffer for the
 * message classes. Each Write method has a matching Read method, and a message must read its
 * fields in the same order and with the same types it wrote them. Strings and macros share one
 * convention: a 16-bit prefix where -1 means null, followed by the payload. This is how null
 * survives a round trip.
 */
using Rudp;
using UnityEngine;

namespace Message
{
    internal sealed class MessageUtil
    {
        /// <summary>
        /// The count written for a null array.
        /// </summary>
        internal const int NEG_INT_ONE = -1;

        #region write

        internal static void WriteBool (RudpBuffer buffer, bool value)
        {
            // Booleans take one byte: 1 for true, 0 for false.
            buffer.WriteByte (value ? (byte)1 : (byte)0);
        }

        internal static void WriteByte (RudpBuffer buffer, byte value)
        {
            buffer.WriteByte (value);
        }

        internal static void WriteInt16 (RudpBuffer buffer, short value)
        {
            buffer.WriteInt16 (value);
        }

        internal static void WriteInt32 (RudpBuffer buffer, int value)
        {
            buffer.WriteInt32 (value);
        }

        internal static void WriteInt64 (RudpBuffer buffer, long value)
        {
            buffer.WriteInt64 (value);
        }

        internal static void WriteFloat (RudpBuffer buffer, float value)
        {
            buffer.WriteFloat (value);
        }

        internal static void WriteDouble (RudpBuffer buffer, double value)
        {
            buffer.WriteDouble (value);
        }

        /// <summary>
        /// Writes a 16-bit length followed by UTF-8 bytes. The prefix counts bytes, not characters;
        /// for example, "héllo" has 5 characters but is written with prefix 6. Null writes -1 and
        /// empty writes 0, with no payload in either case.
        /// </summary>
        internal static void WriteString (RudpBuffer buffer, string value)
        {
            if (value == null) {
                buffer.WriteInt16 (-1);
                return;
            }

            if (value.Length == 0) {
                buffer.WriteInt16 (0);
                return;
            }

            byte[] b = System.Text.Encoding.UTF8.GetBytes (value);
            buffer.WriteInt16 ((short)b.Length);
            buffer.WriteBytes (b, 0, b.Length);
        }

        /// <summary>
        /// Writes the macro's MacroType as a 16-bit tag, then lets the macro write its own body.
        /// ReadMacro relies on the tag to pick the class, so the tag must come first.
        /// </summary>
        internal static void WriteMacro (RudpBuffer buffer, AbstractMacro macro)
        {
            if (macro == null) {
                buffer.WriteInt16 (-1);
                return;
            }
            short mtype = macro.MacroType;
            buffer.WriteInt16 (mtype);
            macro.WriteImpl (buffer);           
        }

        #endregion

        // read

        internal static bool ReadBool (RudpBuffer buffer)
        {
            // Any nonzero byte reads as true, not just 1.
            byte r = buffer.ReadByte ();
            if (r == 0)
                return false;
            return true;
        }
		
        internal static byte ReadByte (RudpBuffer buffer)
        {
            return buffer.ReadByte ();
        }

        internal static short ReadInt16 (RudpBuffer buffer)
        {
            return buffer.ReadInt16 ();
        }

        internal static int ReadInt32 (RudpBuffer buffer)
        {
            return buffer.ReadInt32 ();
        }

        internal static long ReadInt64 (RudpBuffer buffer)
        {
            return buffer.ReadInt64 ();
        }

        internal static float ReadFloat (RudpBuffer buffer)
        {
            return buffer.ReadFloat ();
        }

        internal static double ReadDouble (RudpBuffer buffer)
        {
            return buffer.ReadDouble ();
        }

        /// <summary>
        /// Mirrors WriteString. A negative prefix gives null and zero gives string.Empty. Otherwise
        /// exactly len bytes are consumed and decoded as UTF-8.
        /// </summary>
        internal static string ReadString (RudpBuffer buffer)
        {
            short len = buffer.ReadInt16 ();
            if (len < 0)
                return null;
            if (len == 0)
                return string.Empty;
            byte[] b = new byte[len];
            buffer.ReadBytes (b, 0, len);
            string s = System.Text.Encoding.UTF8.GetString (b);
            return s;
        }
		
        /// <summary>
        /// Reads the 16-bit tag, returns null for a negative tag, and otherwise builds the matching
        /// macro through MacroFactory. That new object then consumes its own body from the buffer.
        /// </summary>
        internal static AbstractMacro ReadMacro (RudpBuffer buffer)
        {
            short mtype = buffer.ReadInt16 ();
            if (mtype < 0)
                return null;
           
            AbstractMacro macro = MacroFactory.NewMacro (mtype);
            macro.ReadImpl (buffer);

            return macro;
        }

    }
}
