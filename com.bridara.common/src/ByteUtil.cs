/*
 * Converts 16-, 24- and 32-bit integers and 32-bit floats to and from bytes at a given offset, in
 * either byte order, and turns bytes into hex or binary text and hex text back into bytes. Every
 * integer method funnels through two private helpers that take a byte count of 2, 3 or 4. Unsigned
 * variants reinterpret their values through int casts, so the bit pattern is kept as it is. Float
 * conversion goes through BitConverter and reorders the four bytes by hand. The single-byte hex
 * method writes into one static char buffer shared by every call.
 */
using System;
using System.Globalization;
using System.Text;

namespace com.bridara.common
{
    public class ByteUtil
    {
        /// <summary>
        /// Scratch buffer for toHexString(byte). The string constructor copies it, so strings
        /// already returned do not change on later calls.
        /// </summary>
        private static char[] _TO_HEX_BUFFER = new char[2];


        /// <summary>
        /// Writes the low `bytes` bytes of value starting at offset; any higher bytes are dropped.
        /// For example, 0x01020304 with 4 bytes gives 04 03 02 01 little-endian and 01 02 03 04
        /// big-endian; with 3 bytes big-endian it gives 02 03 04.
        /// </summary>
        private static void __castIntXX_To_ByteArray(int value, int bytes, bool isLittleEndian, byte[] array, int offset)
        {
            if (isLittleEndian)
            {
                for (int i = 0; i < bytes; ++i)
                {
                    array[offset + i] = (byte)(value >> (8 * i));
                }
            }
            else
            {
                // Big-endian reverses the shift, so the most significant kept byte lands at
                // offset.
                int last = bytes - 1;
                for (int i = 0; i < bytes; ++i)
                {
                    array[offset + i] = (byte)(value >> (8 * (last - i)));
                }
            }
        }

        /// <summary>
        /// Rebuilds an int by OR-ing each byte into its place, so the bytes are read in the same
        /// order the writer above uses. Fewer than 4 bytes are not sign-extended: FF FF FF gives
        /// 16777215, not -1.
        /// </summary>
        private static int __castByteArray_To_IntXX(int bytes, byte[] array, int offset, bool isLittleEndian)
        {
            int result = 0;

            if (isLittleEndian)
            {
                for (int i = 0; i < bytes; ++i)
                {
                    // A shift of 0 would give the same value, so both branches combine the same
                    // way.
                    if (0 == i)
                    {
                        result |= (array[offset + i] & 0xFF);
                    }
                    else
                    {
                        result |= (array[offset + i] & 0xFF) << (8 * i);
                    }
                }
            }
            else
            {
                int last = bytes - 1;
                for (int i = 0; i < bytes; ++i)
                {
                    if (last == i)
                    {
                        result |= (array[offset + i] & 0xFF);
                    }
                    else
                    {
                        result |= (array[offset + i] & 0xFF) << (8 * (last - i));
                    }
                }
            }
            return result;
        }

        public static byte[] castInt32_To_ByteArray(int value, bool isLittleEndian)
        {
            byte[] ret = new byte[4];
            __castIntXX_To_ByteArray(value, 4, isLittleEndian, ret, 0);
            return ret;
        }
        public static void castInt32_To_ByteArray(int value, bool isLittleEndian, byte[] dstArray, int dstOffset)
        {
            __castIntXX_To_ByteArray(value, 4, isLittleEndian, dstArray, dstOffset);
        }
        public static int castByteArray_To_Int32(byte[] srcArray, int srcOffset, bool isLittleEndian)
        {
            return __castByteArray_To_IntXX(4, srcArray, srcOffset, isLittleEndian);
        }

        /// <summary>
        /// Writes the low three bytes only, so values outside 24 bits lose their top byte.
        /// </summary>
        public static byte[] castInt24_To_ByteArray(int value, bool isLittleEndian)
        {
            byte[] ret = new byte[3];
            __castIntXX_To_ByteArray(value, 3, isLittleEndian, ret, 0);
            return ret;
        }
        public static void castInt24_To_ByteArray(int value, bool isLittleEndian, byte[] dstArray, int dstOffset)
        {
            __castIntXX_To_ByteArray(value, 3, isLittleEndian, dstArray, dstOffset);
        }
        /// <summary>
        /// Returns 0 to 16777215 because the top byte stays zero, even when the value was written
        /// from a negative int.
        /// </summary>
        public static int castByteArray_To_Int24(byte[] srcArray, int srcOffset, bool isLittleEndian)
        {
            return __castByteArray_To_IntXX(3, srcArray, srcOffset, isLittleEndian);
        }

        public static byte[] castInt16_To_ByteArray(Int16 value, bool isLittleEndian)
        {
            byte[] ret = new byte[2];
            __castIntXX_To_ByteArray(value, 2, isLittleEndian, ret, 0);
            return ret;
        }
        public static void castInt16_To_ByteArray(Int16 value, bool isLittleEndian, byte[] dstArray, int dstOffset)
        {
            __castIntXX_To_ByteArray(value, 2, isLittleEndian, dstArray, dstOffset);
        }
        /// <summary>
        /// The narrowing cast wraps in the default unchecked context: FF FF reads as 65535 and
        /// becomes -1.
        /// </summary>
        public static Int16 castByteArray_To_Int16(byte[] srcArray, int srcOffset, bool isLittleEndian)
        {
            return (Int16)__castByteArray_To_IntXX(2, srcArray, srcOffset, isLittleEndian);
        }

        #region uint
        public static byte[] castUint32_To_ByteArray(UInt32 value, bool isLittleEndian)
        {
            byte[] ret = new byte[4];
            // The cast keeps the bit pattern, so values above int.MaxValue go in as negative ints
            // and still yield the same bytes.
            __castIntXX_To_ByteArray((int)value, 4, isLittleEndian, ret, 0);
            return ret;
        }
        public static void castUint32_To_ByteArray(UInt32 value, bool isLittleEndian, byte[] dstArray, int dstOffset)
        {
            __castIntXX_To_ByteArray((int)value, 4, isLittleEndian, dstArray, dstOffset);
        }
        public static UInt32 castByteArray_To_Uint32(byte[] srcArray, int srcOffset, bool isLittleEndian)
        {
            // Casting back from int restores the original unsigned value; FF FF FF FF gives
            // 4294967295.
            return (UInt32)__castByteArray_To_IntXX(4, srcArray, srcOffset, isLittleEndian);
        }

        public static byte[] castUint24_To_ByteArray(UInt32 value, bool isLittleEndian)
        {
            byte[] ret = new byte[3];
            __castIntXX_To_ByteArray((int)value, 3, isLittleEndian, ret, 0);
            return ret;
        }
        public static void castUint24_To_ByteArray(UInt32 value, bool isLittleEndian, byte[] dstArray, int dstOffset)
        {
            __castIntXX_To_ByteArray((int)value, 3, isLittleEndian, dstArray, dstOffset);
        }
        public static UInt32 castByteArray_To_Uint24(byte[] srcArray, int srcOffset, bool isLittleEndian)
        {
            return (UInt32)__castByteArray_To_IntXX(3, srcArray, srcOffset, isLittleEndian);
        }


        public static byte[] castUint16_To_ByteArray(UInt16 value, bool isLittleEndian)
        {
            byte[] ret = new byte[2];
            __castIntXX_To_ByteArray(value, 2, isLittleEndian, ret, 0);
            return ret;
        }
        public static void castUint16_To_ByteArray(UInt16 value, bool isLittleEndian, byte[] dstArray, int dstOffset)
        {
            __castIntXX_To_ByteArray(value, 2, isLittleEndian, dstArray, dstOffset);
        }
        public static UInt16 castByteArray_To_Uint16(byte[] srcArray, int srcOffset, bool isLittleEndian)
        {
            return (UInt16)__castByteArray_To_IntXX(2, srcArray, srcOffset, isLittleEndian);
        }
        #endregion

        public static byte[] castFloat_To_ByteArray(float value, bool isLittleEndian)
        {
            byte[] bytes = new byte[4];
            ByteUtil.castFloat_To_ByteArray(value, isLittleEndian, bytes, 0);
            return bytes;
        }

        public static void castFloat_To_ByteArray(float value, bool isLittleEndian, byte[] dstArray, int dstOffset)
        {
            // BitConverter gives the four bytes in host order. The true branch copies them as they
            // are, and the false branch reverses them.
            byte[] t_BytesInt = BitConverter.GetBytes(value);
            if (false == isLittleEndian)
            {
                dstArray[dstOffset] = t_BytesInt[3];
                dstArray[dstOffset + 1] = t_BytesInt[2];
                dstArray[dstOffset + 2] = t_BytesInt[1];
                dstArray[dstOffset + 3] = t_BytesInt[0];
            }
            else
            {
                dstArray[dstOffset] = t_BytesInt[0];
                dstArray[dstOffset + 1] = t_BytesInt[1];
                dstArray[dstOffset + 2] = t_BytesInt[2];
                dstArray[dstOffset + 3] = t_BytesInt[3];
            }
        }

        public static float castByteArray_To_Float(byte[] srcArray, int srcOffset, bool isLittleEndian)
        {
            // The bytes are put back into the order BitConverter expects, mirroring the write
            // method above, so a float round-trips through the same isLittleEndian flag.
            byte[] t_BytesInt = new byte[4];
            if (false == isLittleEndian)
            {
                t_BytesInt[0] = srcArray[srcOffset + 3];
                t_BytesInt[1] = srcArray[srcOffset + 2];
                t_BytesInt[2] = srcArray[srcOffset + 1];
                t_BytesInt[3] = srcArray[srcOffset + 0];
            }
            else
            {
                t_BytesInt[0] = srcArray[srcOffset + 0];
                t_BytesInt[1] = srcArray[srcOffset + 1];
                t_BytesInt[2] = srcArray[srcOffset + 2];
                t_BytesInt[3] = srcArray[srcOffset + 3];
            }
            return BitConverter.ToSingle(t_BytesInt, 0);
        }

        public static string toHexString(byte value)
        {
            // Shifting and masking keep each nibble in 0 to 15, so the '?' fallback is never
            // reached from here. 0xAB gives the uppercase "AB".
            _TO_HEX_BUFFER[0] = _toHexChar((value >> 4) & 0xF);
            _TO_HEX_BUFFER[1] = _toHexChar(value & 0x0F);
            return new string(_TO_HEX_BUFFER);
        }

        private static char _toHexChar(int value)
        {
            switch (value)
            {
                case 0: return '0';
                case 1: return '1';
                case 2: return '2';
                case 3: return '3';
                case 4: return '4';
                case 5: return '5';
                case 6: return '6';
                case 7: return '7';
                case 8: return '8';
                case 9: return '9';
                case 10: return 'A';
                case 11: return 'B';
                case 12: return 'C';
                case 13: return 'D';
                case 14: return 'E';
                case 15: return 'F';
                // Reached only by values outside 0 to 15.
                default: return '?';
            }

        }



        public static string toHexString(byte[] buffer, int offset, int length)
        {
            StringBuilder buf = new StringBuilder(length * 2);
            int boundary = offset + length;
            for (int i = offset; i < boundary; ++i)
            {
                // Lowercase, two digits per byte, unlike the uppercase single-byte overload:
                // {0xAB, 0x05} gives "ab05". A length of 0 gives an empty string.
                buf.AppendFormat("{0:x2}", buffer[i]);
            }

            return buf.ToString();
        }

        public static string toHexString(byte[] buffer)
        {
            return toHexString(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Each byte as eight binary digits, most significant first, joined by separator.
        /// </summary>
        public static string toBinaryString(byte[] buffer, string separator)
        {
            StringBuilder buf = new StringBuilder();
            for (int i = 0; i < buffer.Length; ++i)
            {
                if (0 < i) buf.Append(separator);
                // Left-padding keeps each byte at eight digits: 5 becomes "00000101". With
                // separator " ", {5, 255} gives "00000101 11111111".
                buf.Append(Convert.ToString(buffer[i], 2).PadLeft(8, '0'));
            }
            return buf.ToString();
        }

        public static Byte[] hexStringToByteArray(String hexStr)
        {
            // Only an even digit count can split into whole bytes; an empty string passes and
            // yields an empty array.
            if (0 != ((hexStr.Length) % 2))
            {
                throw new System.ArgumentException(
                    String.Format(
                        CultureInfo.InvariantCulture,
                        "The binary key cannot have an odd number of digits: {0}", hexStr
                    )
                );
            }

            byte[] data = new byte[hexStr.Length / 2];

            for (int idx = 0; idx < data.Length; ++idx)
            {
                String hexElem = hexStr.Substring((idx * 2), 2);
                // Each two-character pair is parsed as one hex byte, in upper or lower case:
                // "0aFF" gives {0x0A, 0xFF}. Characters that are not hex make byte.Parse throw
                // FormatException.
                data[idx] = byte.Parse(
                    hexElem,
                    NumberStyles.HexNumber,
                    CultureInfo.InvariantCulture
                );
            }
            return data;
        }

    }
}
