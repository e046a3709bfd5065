using System;
using System.Collections.Generic;

namespace HelperLibrary
{
    // This class calculates the CRC for a given set of data
    // The CRC will be padded to the given size
    public class CRC16
    {	
        // The No. of Bits in a Byte
        public const int ByteBits = 8;
        // The No. of Bits in a Word
        public const int WordBits = 16;

        // These are the standard values for this proto-bootloader
        public const ushort StdGenPoly = 0x8408;
        /// <summary>
        /// Data shorter than this size is padded with zeros up to the size before the CRC is taken.
        /// </summary>
        public const uint StdSize = 0x004000;

        // member fields
        private ushort mGenPoly;
        private uint mSize;

        /// Generator Polynom
        public ushort GenPoly
        {
            get { return mGenPoly; }
            set { mGenPoly = value; }
        }

        /// Padding size
        public uint Size
        {
            get { return mSize; }
            set 
            { 
                // Zero and odd sizes are ignored without any error, because the CRC works on
                // 16-bit words.
                if (value != 0 && value%2 == 0) // must be word sized
                    mSize = value; 
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CRC16()
        {
            mGenPoly = StdGenPoly;
            mSize = StdSize;
        }

        /// <summary>
        /// Calculates the CRC-Value for the given data
        /// </summary>
        /// <param name="data">The data over which the CRC should be calculated</param>
        ///<returns>the computed CRC</returns>
        public ushort CalcCRC(List<byte>data)
        {
            ushort crc = 0xFFFF;
            ushort tmp = 0;

            // Padding the data
            if (data.Count < mSize)
            {
                byte[] paddingData = new byte[mSize - data.Count];
                data.AddRange(paddingData);
            }

            // pro Wort
            for (int i = 0; i < mSize; i+=2)
            {
                // little endian
                tmp = (ushort)( data[i] + (data[i+1] << 8));

                for (int j = 0; j < WordBits; j++)
                {
                    // Reflected CRC step, least significant bit first: it compares the low bit of
                    // the CRC with data bit j of the word.
                    if ( (crc & 0x01) != (tmp & (0x0001 << j)) >> j)
                    {
                        crc = (ushort)((crc >>1) ^ mGenPoly);
                    }
                    else
                    {
                        crc = (ushort)(crc >>1);
                    }
                }
            }
            return crc;
        }
    }
}
