using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using HelperLibrary;

namespace MemoryModule
{
    /// <summary>
    ///  This class implements an eeprom configuration, consisting of lines, which are grouped to information blocks
    /// </summary>
    public class Memory
    {
        /// <summary>
        /// The information blocks, which are grouped in lines
        /// </summary>
        private List<MemoryLine> mMemoryContent;

        /// <summary>
        /// The eeprom lines
        /// </summary>
        public List<MemoryLine> MemoryContent
        {
            get { return this.mMemoryContent; }
        }

        /// <summary>
        /// The default and concrete line size of an eeprom line
        /// </summary>
        private UInt32 mLineBitSize;
        /// <summary>
        /// The property is read-only and so is not written to XML. On load it is rebuilt from
        /// StdLineSize.
        /// </summary>
        public UInt32 LineBitSize
        {
            get { return mLineBitSize; }
        }

        /// <summary>
        /// The standard line size of an eeprom line
        /// </summary>
        public UInt32 StdLineSize = 16;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor.
        /// </summary>
        public Memory()
        {
            mMemoryContent = new List<MemoryLine>();
            mLineBitSize = StdLineSize;
        }

        public Memory(UInt32 LineBitSize)
        {
            mMemoryContent = new List<MemoryLine>();
            this.mLineBitSize = LineBitSize;
        }

        /// <summary>
        /// A copy constructor
        /// </summary>
        /// <param name="ToCpy">the Memory object which shall be copied</param>
        public Memory(Memory ToCpy)
        {
            mMemoryContent = new List<MemoryLine>();
            // A null source gives an empty memory whose LineBitSize stays 0.
            if (ToCpy == null)
                return;
            this.StdLineSize = ToCpy.StdLineSize;
            this.mLineBitSize = ToCpy.LineBitSize;
            foreach (MemoryLine line in ToCpy.mMemoryContent)
            {
                this.mMemoryContent.Add(new MemoryLine(line));
            }
        }

        /// <summary>
        /// This function loads an eeprom configuration stored in an xml-file
        /// </summary>
        /// <param name="FileName">the name of the file containing the eeprom configuration</param>
        /// <returns>the eeprom configuration as Memory object</returns>
        public static Memory LoadMemoryConfig(String FileName)
        {
            Memory TmpMemoryConfig;
            if (!File.Exists(FileName))
                throw new LoggedException("LoadMemoryConfig: File doesn't exist");
            XmlSerializer xmlserializer = new XmlSerializer(typeof(Memory));
            using (TextReader textReader = new StreamReader(FileName))
            {
                TmpMemoryConfig = (Memory)xmlserializer.Deserialize(textReader);
            }
            // LineBitSize is not serialized. A memory made with a custom size only keeps that size
            // across save and load if StdLineSize matches it.
            TmpMemoryConfig.mLineBitSize = TmpMemoryConfig.StdLineSize;
            return TmpMemoryConfig;
        }

        /// <summary>
        /// This function checks if the loaded configuration is complete and valid 
        /// </summary>
        /// <returns>whether or not the configuration is complete and valid </returns>
        public Boolean CheckMemoryConfig()
        {
            // An empty memory counts as valid. The block lengths of each line must add up to
            // exactly the line size.
            foreach (MemoryLine TmpLine in mMemoryContent)
            {
                UInt32 TmpLength = 0;
                foreach (MemoryBlock TmpBlock in TmpLine.MemLine)
                {
                    TmpLength += TmpBlock.Length;
                }
                if (TmpLength != this.mLineBitSize)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// This function checks whether or not two memory configurations have the same dimensions
        /// </summary>
        /// <param name="OtherMemoryObject">the comparable eeprom configuration</param>
        /// <returns>true: the same dimensions; else false</returns>
        public Boolean HasSameDimension(Memory OtherMemoryObject)
        {
            Boolean IsSame = true;
            if (OtherMemoryObject == null) IsSame = false;
            else
            {
                if (this.mLineBitSize != OtherMemoryObject.LineBitSize) IsSame = false;
                if (this.mMemoryContent.Count != OtherMemoryObject.mMemoryContent.Count) IsSame = false;
            }
            return IsSame;
        }

        /// <summary>
        /// This function stores an eeprom configuration as a xml-file
        /// </summary>
        /// <param name="FileName">the name of the file</param>
        public void SaveMemoryConfig(String FileName)
        {
            XmlSerializer xmlserializer = new XmlSerializer(this.GetType());
            using (TextWriter textWriter = new StreamWriter(FileName))
            {
                xmlserializer.Serialize(textWriter, this);
            }
        }

        /// <summary>
        /// This function sets a eeprom line at a given address
        /// </summary>
        /// <param name="Address">the address</param>
        /// <param name="LineContent">the line content</param>
        public void SetMemoryLine(UInt32 Address, UInt32 LineContent)
        {
            // Find returns the first line with this address, so with duplicate addresses only the
            // first one is reached.
            MemoryLine TmpLine = mMemoryContent.Find(l => l.Address == Address);
            if (TmpLine == null) throw new LoggedException("Could not find MemoryLine with that address");
            TmpLine.SetLine(LineContent);
        }

        /// <summary>
        /// This function reads a eeprom line at a given address
        /// </summary>
        /// <param name="Address">the address</param>
        /// <returns>the line content</returns>
        public UInt32 GetMemoryLine(UInt32 Address)
        {
            MemoryLine TmpLine = mMemoryContent.Find(l => l.Address == Address);
            if (TmpLine == null) throw new LoggedException("Could not find MemoryLine with that address");
            return TmpLine.GetLine();
        }

        /// <summary>
        /// This function finds a eeprom block with a specific name within the configuration
        /// </summary>
        /// <param name="Name">the name of the block</param>
        /// <returns>null if not found, else the MemoryBlock object</returns>
        public MemoryBlock FindBlock(String Name)
        {
            MemoryBlock FoundBlock;
            foreach (MemoryLine TmpLine in mMemoryContent)
            {
                // Lines are searched in order, and the first block with that name is returned. It
                // is the live block, not a copy.
                FoundBlock = TmpLine.MemLine.Find(delegate(MemoryBlock block)
                { return block.Name == Name; });
                if (FoundBlock != null) return FoundBlock;
            }
            return null;
        }

        /// <summary>
        /// This function reads a block specified by it's name from the configuration
        /// </summary>
        /// <param name="Name">The block name</param>
        /// <param name="found">true, if found, else false</param>
        /// <returns>The block value, 0 if not found</returns>
        public Int32 ReadValue(String Name, ref Boolean found)
        {
            MemoryBlock FoundBlock = FindBlock(Name);
            if (FoundBlock == null)
            {
                found = false;
                return 0;
            }
            found = true;
            return FoundBlock.Value;
        }

        public Boolean[,] ToBoolArray()
        {
            // Rows follow the list order rather than the address, and column 0 holds the most
            // significant bit. For example, with 4 bits, 0b1010 becomes true, false, true, false.
            Int32 n = MemoryContent.Count;
            Int32 m = (Int32)this.LineBitSize;
            Boolean[,] AddressBoolArray = new Boolean[n, m];
            for (Int32 i = 0; i < n; i++)
            {
                UInt32 curEntry = this.GetMemoryLine(MemoryContent[i].Address);
                for (Int32 j = m - 1; j >= 0; j--)
                {
                    UInt32 rem = curEntry % 2;
                    if (rem == 0) 
                        AddressBoolArray[i, j] = false;
                    else
                        AddressBoolArray[i, j] = true;
                    curEntry >>= 1;
                }
            }
            return AddressBoolArray;
        }

        /// <summary>
        /// This function writes a block specified by it's name from the configuration
        /// </summary>
        /// <param name="Name">The block name</param>
        /// <param name="Value">The block value</param>
        /// <returns>true, if the block was found, else false</returns>
        public Boolean WriteValue(String Name, UInt32 Value)
        {
            MemoryBlock FoundBlock = FindBlock(Name);
            if (FoundBlock == null)
                return false;
            // The cast is unchecked, so 0xFFFFFFFF becomes -1. The value is not checked against
            // the block length; GetLine masks it later.
            FoundBlock.Value = (Int32)Value;
            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj.GetType() != typeof(Memory))
                return false;
            Memory OtherMemory = (Memory)obj;

            // Lines are compared by position. LineBitSize is not compared.
            if (OtherMemory.mMemoryContent.Count != this.mMemoryContent.Count)
                return false;
            for (int i = 0; i < OtherMemory.mMemoryContent.Count; i++)
            {
                if (!this.MemoryContent[i].Equals(OtherMemory.MemoryContent[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int tmpHash = 0;

            if (MemoryContent == null)
                return tmpHash;

            foreach (MemoryLine line in MemoryContent)
            {
                // The sum wraps on overflow. The record stores this value, so any change to it
                // breaks matching of saved records.
                tmpHash += line.GetHashCode();
            }
            return tmpHash;
        }

        
        /// <summary>
        /// The name of the parity block
        /// </summary>
        private const String ParityBlockName = "Parity";
    }
}
