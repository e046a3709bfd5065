/*
 * Describes one named bit field of a memory line: its width in bits, its stored value, whether
 * that value is sign-extended when read from a line, and its kind. Copying takes all five fields,
 * but comparison and hashing use only Name, Value and Length.
 */
using System;
using System.Xml.Serialization;

namespace MemoryModule
{
    [Serializable()]
    public class MemoryBlock
    {
        public enum eBlockType { Normal, Locked, Parity, eBT_FACTORY_PRECAL };

        public String Name;
        public UInt32 Length = 0;
        public Int32 Value = 0;
        public Boolean Signed = false;
        public eBlockType BlockType = eBlockType.Normal;

        public MemoryBlock()
        { }

        public MemoryBlock(String name, UInt32 length)
        {
            Name = name;
            Length = length;
        }

        public MemoryBlock(MemoryBlock toCpy)
        {
            this.Name = toCpy.Name;
            this.Value = toCpy.Value;
            this.Length = toCpy.Length;
            this.BlockType = toCpy.BlockType;
            this.Signed = toCpy.Signed;
        }

        /// <summary>
        /// Two blocks that differ only in Signed or BlockType compare equal, and the runtime type
        /// must be exactly MemoryBlock.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof(MemoryBlock))
                return false;
            if (((MemoryBlock)obj).Name == this.Name &&
                ((MemoryBlock)obj).Value == this.Value &&
                ((MemoryBlock)obj).Length == this.Length)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode() ^ Value.GetHashCode() ^ Length.GetHashCode();
        }
    }
}
