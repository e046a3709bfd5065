using System;
using System.Collections.Generic;
using System.Linq;
using HelperLibrary;
using System.Xml.Serialization;

namespace MemoryModule
{
    /// <summary>
    /// This class implements an eeprom memory line which consists of memory blocks containing information,
    /// eeprom memory lines are the structures for parity calculation in eeproms
    /// </summary>
    public class MemoryLine
    {
        /// <summary>
        /// This property currently is unused and defines the standard length of an eeprom line
        /// </summary>
        private const UInt32 cLineBitSize = 16;

        /// <summary>
        /// Blocks run from the most significant to the least significant bits. Their lengths should
        /// add up to the line bit size.
        /// </summary>
        public List<MemoryBlock> MemLine;

        public UInt32 Address;

        public MemoryLine()
        {
            MemLine = new List<MemoryBlock>();
            Address = 0;
        }

        public MemoryLine(MemoryLine toCpy)
        {
            Address = toCpy.Address;
            MemLine = new List<MemoryBlock>();
            foreach (MemoryBlock Block in toCpy.MemLine)
            {
                MemLine.Add(new MemoryBlock(Block));
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof(MemoryLine))
                return false;
            if (((MemoryLine)obj).Address != this.Address ||
                ((MemoryLine)obj).MemLine.Count != this.MemLine.Count)
                return false;
            for (int i = 0; i < this.MemLine.Count; i++)
            {
                if (!this.MemLine[i].Equals(((MemoryLine)obj).MemLine[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// XORing ignores block order and the address, and two identical blocks cancel each other
        /// out.
        /// </summary>
        public override int GetHashCode()
        {
            int tmpHashCode = 0;
            foreach (MemoryBlock Block in this.MemLine)
            {
                tmpHashCode ^= Block.GetHashCode();
            }
            return tmpHashCode;
        }

        /// <summary>
        /// This function sets the concrete Memory values from a generic line
        /// </summary>
        /// <param name="Value">generic line</param>
        public void SetLine(UInt32 Value)
        {
            //Bitposition offset
            Int32 count = 0;
            //As we have a big/little endian problem and start in our memory from right to left reverse the memory blocks
            MemLine.Reverse();

            // After the reversal, the last block gets the lowest bits. For example, with blocks
            // A(4) and B(12), B gets bits 0-11 and A gets bits 12-15.
            foreach (MemoryBlock Block in MemLine)
            {
                //Create the bitmask
                UInt32 Mask = 1;
                // This builds Length ones; for example, Length 3 gives 0b111. A Length of 0 still
                // gives 1.
                for (int i = 0; i < ((Int32)Block.Length - 1); i++)
                {
                    Mask <<= 1;
                    Mask++;
                }
                Mask <<= count;
                Block.Value = (Int32)((Value & Mask) >> count);
                //Take care of signedness and cast data type to preserve sign bit
                if (Block.Signed)
                {
                    UInt32 tmp = (UInt32)Block.Value;
                    // This sign-extends the field. For example, with Length 4, raw 0b1110 shifted
                    // left 28 and then arithmetically right 28 gives -2.
                    tmp <<= 32 - (Int32)Block.Length;
                    Int32 tmp2 = (Int32)tmp >> (32 - (Int32)Block.Length);
                    Block.Value = tmp2;
                }
                count += (Int32)Block.Length;
            }
            //Reverse back
            MemLine.Reverse();
        }

        /// <summary>
        /// This function calculates the generic line representation of the Memory line object
        /// </summary>
        /// <returns>generic line representation</returns>
        public UInt32 GetLine()
        {
            //Bitposition offset
            Int32 count = 0;
            UInt32 TmpValue = 0;
            //As we have a big/little endian problem start in our memory from right to left, so reverse
            MemLine.Reverse();
            //add the concrete values at the designated position
            foreach (MemoryBlock Block in MemLine)
            {
                //Limit the value to the block length so that sign bits don't spill into other blocks
                UInt32 Mask = (Block.Length >= 32) ? UInt32.MaxValue : ((1u << (Int32)Block.Length) - 1);
                // The masked fields never overlap, so adding them works like OR. For example, -1
                // in a 4-bit block adds 0xF.
                TmpValue += ((UInt32)Block.Value & Mask) << count;
                count += (Int32)Block.Length;
            }
            //Reverse back
            MemLine.Reverse();
            return TmpValue;
        }
    }
}
