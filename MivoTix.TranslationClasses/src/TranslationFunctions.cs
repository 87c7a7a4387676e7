using System;
using System.Text;

namespace MivoTix.TranslationClasses
{
    /// <summary>
    /// Reads and writes report fields. A byte is one byte, an integer two bytes (unsigned), a long
    /// four bytes (unsigned, or signed with GetLongSigned). Reports held as strings carry one char
    /// per byte in code page 1252, as HidControl hands them over, and are little-endian; reports
    /// held as byte arrays name their byte order. Every Get/Add moves the position past its field.
    /// </summary>
    public class TranslationFunctions
    {
        public enum byteOrder
        {
            littleEndian,
            bigEndian
        }

        public class DataChangeCheck
        {
        }

        private static readonly Encoding m_Encoding = Encoding.GetEncoding(1252);

        #region byte arrays
        /// <summary>
        /// For size 2, the bytes 0x34, 0x12 give 0x1234 little-endian and 0x3412 big-endian. If the
        /// field runs past the array, indexing throws before pos moves.
        /// </summary>
        private static long GetValue(byte[] data, ref int pos, int size, byteOrder order)
        {
            long value = 0;
            for (int i = 0; i < size; i++)
            {
                int shift = (order == byteOrder.littleEndian) ? i * 8 : (size - 1 - i) * 8;
                value |= (long)data[pos + i] << shift;
            }
            pos += size;
            return value;
        }

        /// <summary>
        /// Only the low size bytes of value are written. For example, 0x12345 with size 2 writes
        /// 0x2345.
        /// </summary>
        private static void AddValue(byte[] data, long value, ref int pos, int size, byteOrder order)
        {
            for (int i = 0; i < size; i++)
            {
                int shift = (order == byteOrder.littleEndian) ? i * 8 : (size - 1 - i) * 8;
                data[pos + i] = (byte)(value >> shift);
            }
            pos += size;
        }

        public static byte GetByte(byte[] data, ref int pos)
        {
            return (byte)GetValue(data, ref pos, 1, byteOrder.littleEndian);
        }

        public static int GetInteger(byte[] data, ref int pos, byteOrder order)
        {
            // The result is always 0 to 65535.
            return (int)GetValue(data, ref pos, 2, order);
        }

        public static long GetLong(byte[] data, ref int pos, byteOrder order)
        {
            return GetValue(data, ref pos, 4, order);
        }

        /// <summary>
        /// Bit 31 becomes the sign, so 0xFFFFFFFF reads as -1.
        /// </summary>
        public static int GetLongSigned(byte[] data, ref int pos, byteOrder order)
        {
            return (int)GetValue(data, ref pos, 4, order);
        }

        /// <summary>
        /// The array is never resized, so it must already hold pos plus the field size.
        /// </summary>
        public static void AddByte(ref byte[] data, byte value, ref int pos)
        {
            AddValue(data, value, ref pos, 1, byteOrder.littleEndian);
        }

        public static void AddInteger(ref byte[] data, int value, ref int pos, byteOrder order)
        {
            AddValue(data, value, ref pos, 2, order);
        }

        public static void AddLong(ref byte[] data, long value, ref int pos, byteOrder order)
        {
            AddValue(data, value, ref pos, 4, order);
        }
        #endregion

        #region strings
        private static long GetValue(string data, ref int offset, int size)
        {
            // Substring throws if fewer than size chars remain, and offset is left unchanged.
            byte[] bytes = m_Encoding.GetBytes(data.Substring(offset, size));
            int pos = 0;
            offset += size;
            return GetValue(bytes, ref pos, size, byteOrder.littleEndian);
        }

        private static void AddValue(long value, int size, ref string data)
        {
            byte[] bytes = new byte[size];
            int pos = 0;
            AddValue(bytes, value, ref pos, size, byteOrder.littleEndian);
            // Each call builds a new string and replaces the caller's reference.
            data += m_Encoding.GetString(bytes);
        }

        public static byte GetByte(string data, ref int offset)
        {
            return (byte)GetValue(data, ref offset, 1);
        }

        public static int GetInteger(string data, ref int offset)
        {
            return (int)GetValue(data, ref offset, 2);
        }

        public static long GetLong(string data, ref int offset)
        {
            return GetValue(data, ref offset, 4);
        }

        public static string GetString(string data, ref int offset, int len)
        {
            // The chars are returned as stored, including any NUL padding written by AddString.
            string value = data.Substring(offset, len);
            offset += len;
            return value;
        }

        public static void AddByte(byte value, ref string data)
        {
            AddValue(value, 1, ref data);
        }

        public static void AddInteger(int value, ref string data)
        {
            AddValue(value, 2, ref data);
        }

        public static void AddLong(long value, ref string data)
        {
            AddValue(value, 4, ref data);
        }

        /// <summary>
        /// Pads with NUL or cuts, so exactly len chars are added; null adds len NULs.
        /// </summary>
        public static void AddString(string value, int len, ref string data)
        {
            data += (value ?? "").PadRight(len, '\0').Substring(0, len);
        }
        #endregion

        #region bits
        /// <summary>
        /// mask is the bit's value (1, 2, 4, ...), not its number.
        /// </summary>
        public static bool GetBit(long value, long mask)
        {
            // With a mask of several bits, this is true if any one of them is set.
            return (value & mask) != 0;
        }

        public static void SetBit(ref int value, int mask, bool state)
        {
            value = state ? (value | mask) : (value & ~mask);
        }

        public static void SetBit(ref long value, long mask, bool state)
        {
            value = state ? (value | mask) : (value & ~mask);
        }

        public static void SetBit(ref byte value, int mask, bool state)
        {
            value = (byte)(state ? (value | mask) : (value & ~mask));
        }
        #endregion
    }
}
