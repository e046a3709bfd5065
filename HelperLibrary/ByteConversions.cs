using System;

namespace HelperLibrary
{
    /// <summary>
    /// Conversion methods for little and big endian data
    /// </summary>
    public class ByteConversions
    {
        /// <summary>
        /// Byte ordering (Intel ordering = low byte first)
        /// </summary>
        public enum eByteOrdering
        {
            /// <summary>
            /// Lowest significant byte is saved first
            /// </summary>
            LittleEndian = 0,
            /// <summary>
            /// Highest significant byte is saved first
            /// </summary>
            BigEndian
        }


        #region Bytes
        /// <summary>
        /// The number of bits in a byte.
        /// </summary>
        public const int ByteBits = 8;

        /// <summary>
        /// The number of bits in a word.
        /// </summary>
        public const int WordBits = 16;

        /// <summary>
        /// The number of bits in a double word.
        /// </summary>
        public const int DWordBits = 32;


        /// <summary>
        /// Merges a low and a high data into a short
        /// </summary>
        /// <param name="High">High Data</param>
        /// <param name="Low">Low Data</param>
        /// <returns>short</returns>
        public static Int16 ToInt16(byte High, byte Low)
        {
            // High is shifted into bits 8..15; for example High 0x12 and Low 0x34 give 0x1234, and
            // a High byte of 0x80 or more gives a negative value.
            return (short)(Low + (High << 8));
        }

        /// <summary>
        /// Converts a high and low (byte) sequence into an ushort value.
        /// </summary>
        /// <param name="High">The highest weighted byte in the sequence.</param>
        /// <param name="Low">The lowest weighted byte in the sequence.</param>
        /// <returns>The restored ushort value.</returns>
        public static ushort ToUint16(byte High, byte Low)
        {
            return (ushort)(Low + (High << 8));
        }

        /// <summary>
        /// Converts a byte array to an ushort depending on the byte ordering.
        /// </summary>
        /// <param name="Data">The byte data (little endian).</param>
        /// <param name="Endian">The byte ordering.</param>
        /// <returns>The data in ushort format.</returns>
        public static ushort ToUint16(byte[] Data, eByteOrdering Endian)
        {
            if (Data.Length != 2)
            {
                throw new LoggedException("ToUint16: Data is not 16 bit long");
            }
            ushort value = 0;
            if (Endian == eByteOrdering.LittleEndian)
            {
                // Little endian keeps the low byte at index 0, so {0x34, 0x12} gives 0x1234.
                value = ToUint16(Data[1], Data[0]);
            }
            else
            {
                value = ToUint16(Data[0], Data[1]);
            }
            return value;
        }

        /// <summary>
        /// Converts a byte array to an uint depending on the byte ordering.
        /// </summary>
        /// <param name="Data">The byte data.</param>
        /// <param name="Endian">The byte ordering.</param>
        /// <returns>The data in uint format.</returns>
        public static uint ToUint32(byte[] Data, eByteOrdering Endian)
        {
            if (Data.Length != 4)
            {
                throw new LoggedException("ToUint32: Data is not 32 bit long");
            }
            uint res_value = 0;
            if (Endian == eByteOrdering.LittleEndian)
            {
                for (int i = 0; i < Data.Length; i++)
                {
                    res_value += ((uint)Data[i]) << (ByteBits * i);
                }
            }
            else
            {
                // In big endian the last byte is the least significant; {0x12,0x34,0x56,0x78}
                // gives 0x12345678.
                for (int i = Data.Length - 1; i >= 0; i--)
                {
                    res_value += ((uint)Data[i]) << (ByteBits * (Data.Length - 1 - i));
                }
            }
            return res_value;
        }

        /// <summary>
        /// Converts a boolean value to a byte array
        /// </summary>
        /// <param name="booleanValue">The boolean value.</param>
        /// <returns>The byte array.</returns>
        public static byte[] ToByteArray(bool booleanValue)
        {
            byte[] byteArray = { System.Convert.ToByte(booleanValue) };
            return byteArray;
        }

        /// <summary>
        /// Converts a byte value to a byte array
        /// </summary>
        /// <param name="data">The byte value.</param>
        /// <returns>The byte array.</returns>
        public static byte[] ToByteArray(byte data)
        {
            byte[] byteArray = { data };
            return byteArray;
        }

        /// <summary>
        /// Converts an ushort to a byte array depending on the byte ordering.
        /// </summary>
        /// <param name="data">The ushort value.</param>
        /// <param name="Endian">The byte ordering.</param>
        /// <returns>The byte array.</returns>
        public static byte[] ToByteArray(ushort data, eByteOrdering Endian)
        {
            if (Endian == eByteOrdering.LittleEndian)
            {
                byte[] byteArray = { (byte)data, (byte)(data >> 8) };
                return byteArray;
            }

            byte[] byteArray2 = { (byte)(data >> 8), (byte)data };
            return byteArray2;
        }

        /// <summary>
        /// Converts a byte value to a byte array depending on the byte ordering.
        /// </summary>
        /// <param name="data">The byte value.</param>
        /// <param name="Endian">The byte ordering.</param>
        /// <returns>The byte array.</returns>
        public static byte[] ToByteArray(byte data, eByteOrdering Endian)
        {
            if (Endian == eByteOrdering.LittleEndian)
            {
                byte[] byteArray = { data };
                return byteArray;
            }

            byte[] byteArray2 = { data};
            return byteArray2;
        }

        /// <summary>
        /// Converts an uint to a byte array depending on the byte ordering.
        /// </summary>
        /// <param name="data">The uint value.</param>
        /// <param name="Endian">The byte ordering.</param>
        /// <returns>The byte array.</returns>
        public static byte[] ToByteArray(uint data, eByteOrdering Endian)
        {
            if (Endian == eByteOrdering.LittleEndian)
            {
                byte[] byteArray = { (byte)data, (byte)(data >> 8), (byte)(data >> 16), (byte)(data >> 24) };
                return byteArray;
            }

            byte[] byteArray2 = { (byte)(data >> 24), (byte)(data >> 16), (byte)(data >> 8), (byte)data };
            return byteArray2;
        }

        /// <summary>
        /// Converts an long to a little endian byte array
        /// </summary>
        public static byte[] LongToByteArray(long l)
        {
            // 0x000000ff/little endian
            long mask = 0xff;
            // The shifted mask takes one byte at a time, lowest first; for negative values the
            // cast to byte still keeps the correct low eight bits.
            byte[] array = new byte[8];
            
            for (int i = 0; i < 8; i++)
            {
                array[i] = (byte)((l & mask) >> (8 * i));
                mask <<= 8;
            }

            return array;
        }

        /// <summary>
        /// Converts a byte array to an ushort array depending on the byte ordering.
        /// </summary>
        /// <param name="SourceArray">The byte array.</param>
        /// <param name="ByteOrdering">The byte ordering.</param>
        /// <returns>The ushort array.</returns>
        public static short[] ToInt16Array(byte[] SourceArray, eByteOrdering ByteOrdering)
        {
            if (SourceArray == null)
            {
                throw new ArgumentNullException("A \"null\" byte can not be converted to ushorts!");
            }
            if (SourceArray.Length % 2 != 0)
            {
                throw new ArgumentOutOfRangeException("Only an even number of bytes can be converted to ushorts!");
            }

            short[] DestinationArray = new short[SourceArray.Length / 2];
            // i points at the second byte of each pair, and i/2 is the index of the resulting
            // value.
            for (int i = 1; i < SourceArray.Length; i += 2)
            {
                byte High = SourceArray[i - 1];
                byte Low = SourceArray[i];
                if (ByteOrdering == eByteOrdering.BigEndian)
                {
                    DestinationArray[i / 2] = ToInt16(High, Low);
                }
                else
                {
                    DestinationArray[i / 2] = ToInt16(Low, High);
                }
            }
            return DestinationArray;
        }

        /// <summary>
        /// Converts a byte array to an ushort array depending on the byte ordering.
        /// </summary>
        /// <param name="SourceArray">The byte array.</param>
        /// <param name="ByteOrdering">The byte ordering.</param>
        /// <returns>The ushort array.</returns>
        public static ushort[] ToUInt16Array(byte[] SourceArray, eByteOrdering ByteOrdering)
        {
            if (SourceArray == null)
            {
                throw new ArgumentNullException("A \"null\" byte can not be converted to ushorts!");
            }
            if (SourceArray.Length % 2 != 0)
            {
                throw new ArgumentOutOfRangeException("Only an even number of bytes can be converted to ushorts!");
            }

            ushort[] DestinationArray = new ushort[SourceArray.Length / 2];
            for (int i = 1; i < SourceArray.Length; i += 2)
            {
                byte High = SourceArray[i - 1];
                byte Low = SourceArray[i];
                if (ByteOrdering == eByteOrdering.BigEndian)
                {
                    DestinationArray[i / 2] = ToUint16(High, Low);
                }
                else
                {
                    DestinationArray[i / 2] = ToUint16(Low, High);
                }
            }
            return DestinationArray;
        }

        /// <summary>
        /// Converts a string to byte array.
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The byte array.</returns>
        public static byte[] StringToByteArray(string str)
        {
            if (str == null)
            {
                throw new ArgumentNullException("Cannot convert a \"null\" string to an array of bytes!");
            }
            // ASCII encoding turns any character outside 0..127 into '?'.
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            return enc.GetBytes(str);
        }

        /// <summary>
        /// Converts a byte array ot its textual representation.
        /// </summary>
        /// <param name="arr">The byte array.</param>
        /// <returns>The string.</returns>
        public static string ByteArrayToString(byte[] arr)
        {
            if (arr == null)
            {
                throw new ArgumentNullException("Cannot convert byte array to a string representation!");
            }
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            return enc.GetString(arr);
        }
        #endregion

        #region angle-rad-conversions
        /// <summary>
        /// Converts radiant to degree
        /// </summary>
        /// <param name="rad">Radiant</param>
        /// <returns>Degree</returns>
        public static double RadToDeg(double rad)
        {
            return (rad/Math.PI)*180.0;
        }

        /// <summary>
        /// Converts degree to radiant
        /// </summary>
        /// <param name="deg">Degree</param>
        /// <returns>Radiant</returns>
        public static double DegToRad(double deg)
        {
            return (deg/180)*Math.PI;
        }

        #endregion

        #region binary-value-conversions
        /// <summary>
        /// Converts a decimal Integer Value to a Binary String e.g. 5 -> 101
        /// </summary>
        /// <param name="Decimal">The decimal Value</param>
        /// <returns>The binary string</returns>
        public static String IntToBinary(long Decimal)
        {
            String Temp = "";


            // Negative values give an empty string; for example 6 gives "011" before the reverse
            // and "110" after it.
            if (Decimal == 0)
                return "0";
            while (Decimal > 0)
            {
                long remainder = Decimal % 2;
                Temp = Temp + remainder;
                Decimal = Decimal / 2;
            }

            //Umdrehen;
            char[] BinaryArray = Temp.ToCharArray();
            Array.Reverse(BinaryArray);
            Temp = new String(BinaryArray);

            return Temp;
        }

        /// <summary>
        /// Converts am Binary String e.g. "101" to an Integer
        /// </summary>
        /// <param name="BinString">String with binaries</param>
        /// <returns>An Integer value</returns>
        public static int BinStringToInteger(String BinString)
        {
            // Values that do not fit are cut to 32 bits by the cast, so a 32-bit pattern starting
            // with 1 gives a negative int.
            return (int)Convert.ToInt64(BinString, 2);
        }

        /// <summary>
        /// Swaps the Endianess for a given unsigned word
        /// </summary>
        /// <param name="value">The value which should be swapped</param>
        /// <returns>The Value with swapped Endianess</returns>
        public static ushort SwapEndianess(ushort value)
        {
            // The two bytes change places: 0x1234 becomes 0x3412.
            return (ushort)((value << ByteBits) | (value >> ByteBits));
        }

        /// <summary>
        /// Counts the Occurancy of a 1 in a byte sequence
        /// </summary>
        /// <param name="ByteSequence">The Byte Sequence</param>
        /// <returns>The occurancy of a 1</returns>
        public static int CountOnes(ulong ByteSequence)
        {
            ulong mask = ByteSequence;
            int Mask_Occurancy = 0;

            while (mask > 0)
            {
                // Each step clears the lowest set bit, so the loop runs once for every one bit;
                // 0b1011 takes three steps.
                mask &= (mask - 1);
                ++Mask_Occurancy;
            }

            return Mask_Occurancy;
        }
        #endregion
    }
}
