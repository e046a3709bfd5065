using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using HelperLibrary;

namespace MemoryModule
{
    /// <summary>
    /// This class implements a record for eeprom restore points so that the last 
    /// successfully loaded restore point can be found
    /// </summary>
    public class MemoryRestoreRecord
    {


        /// <summary>
        /// The hash code of the eeprom configuration as first element, 
        /// the file name of the restore points file as second element
        /// </summary>
        public List<MemoryHashFileNamePair> MemoryRestoreColl 
            = new List<MemoryHashFileNamePair>();

        /// <summary>
        /// This structure is used to depict which restore point file belongs to a certain eeprom configuration
        /// (i.e. this structure contains to the hashcode of the eeprom configuration as well as the filename of the restore points file)
        /// to be more explicit: the filename is expected to be the name of the xml serialized restore points structure
        /// (restore points including the eeprom configuration)
        /// </summary>
        public struct MemoryHashFileNamePair
        {
            /// <summary>
            /// The file name of the restore point file
            /// </summary>
            public String FileName;

            /// <summary>
            /// The hash code of the eeprom configuration
            /// </summary>
            public Int32 HashValue;
        }


        /// <summary>
        /// This function loads the eeprom restore points record using xml serialization
        /// </summary>
        /// <param name="FileName">the name of the file containing the record</param>
        /// <returns>the eeprom restore points record</returns>
        public static MemoryRestoreRecord LoadRecord(String FileName)
        {
            if (!File.Exists(FileName))
                throw new LoggedException("LoadMemoryConfig: File doesn't exist");
            XmlSerializer xmlserializer = new XmlSerializer(typeof(MemoryRestoreRecord));
            using (TextReader textReader = new StreamReader(FileName))
            {
                return (MemoryRestoreRecord)xmlserializer.Deserialize(textReader);
            }
        }

        /// <summary>
        /// This function stores the eeprom restore points record using xml serialization
        /// </summary>
        /// <param name="FileName">the name of the file containing the record</param>
        public void StoreRecord(String FileName)
        {
            XmlSerializer xmlserializer = new XmlSerializer(typeof(MemoryRestoreRecord));
            using (TextWriter textWriter = new StreamWriter(FileName))
            {
                xmlserializer.Serialize(textWriter, this);
            }
        }

        /// <summary>
        /// This function finds the filename of the restore point file for which the current eeprom configuration was the stored one 
        /// </summary>
        /// <param name="Mem">The current eeprom configuration</param>
        /// <param name="FileName">the file name of the restore points file</param>
        /// <param name="Path">the default directory in which the file lies</param>
        /// <returns>whether or not such a file could be found</returns>
        public Boolean FindMemoryRecord(Memory Mem, out String FileName, String Path)
        {
            // A matching hash only preselects an entry. The stored configuration is then loaded
            // and compared in full, because different configurations can share a hash.
            foreach (MemoryHashFileNamePair tmpPair in MemoryRestoreColl)
            {
                Int32 tmpCurrentHash = tmpPair.HashValue;
                if (tmpCurrentHash.Equals(Mem.GetHashCode()))
                {
                    // Path is joined by plain concatenation, so it has to end with a separator.
                    if (!File.Exists(Path + tmpPair.FileName))
                    {
                        // A missing file drops its entry and ends the search with false. The
                        // method returns at once, so the enumeration does not go on after the list
                        // has changed.
                        MemoryRestoreColl.Remove(tmpPair);
                        FileName = "";
                        return false;
                    }
                    else
                    {
                        MemoryRestorePoints tmpRestorePoints 
                            = MemoryRestorePoints.LoadRestorePoints(Path + tmpPair.FileName);
                        if (tmpRestorePoints.CurrentMemoryConfig == null) 
                            throw new LoggedException("Current eeprom configuration is empty");

                        // When an entry has a matching hash but different content, the search
                        // simply goes on to the next entry.
                        if (tmpRestorePoints.CurrentMemoryConfig.Mem.Equals(Mem))
                        {
                            FileName = tmpPair.FileName;
                            return true;
                        }
                    }
                }
            }
            FileName = "";
            return false;
        }

        /// <summary>
        ///  this function creates a new MemoryRestoreRecord entry consisting of the file name 
        ///  of a restore point list and a hashcode of the eeprom configuration
        /// </summary>
        /// <param name="FileName">the name of the file containing the serialized restore points</param>
        /// <param name="CurrentMemory">the the eeprom configuration</param>
        public void CreateMemoryRecordEntry(String FileName, Memory CurrentMemory)
        {
            MemoryHashFileNamePair tmpPair = new MemoryHashFileNamePair();
            tmpPair.FileName = FileName;
            // The hash is taken now. If block values change later, the hash changes too and this
            // entry no longer matches in FindMemoryRecord.
            tmpPair.HashValue = CurrentMemory.GetHashCode();
            MemoryRestoreColl.Add(tmpPair);
        }

        /// <summary>
        /// This function finds a certain file name in a restore point record
        /// </summary>
        /// <param name="FileName">the name of the file containing the restore point list</param>
        /// <returns>the filename and hashcode pair in the record</returns>
        private MemoryHashFileNamePair FindEntry(String FileName)
        {
            foreach (MemoryHashFileNamePair tmpPair in MemoryRestoreColl)
            {
                // The first entry with that name wins.
                if (tmpPair.FileName == FileName)
                    return tmpPair;
            }
            // When nothing is found, the result is a default pair with a null FileName and hash 0.
            return new MemoryHashFileNamePair();
        }

        /// <summary>
        /// This function deletes an entry of eeprom restore points in the configuration record by the file name
        /// </summary>
        /// <param name="FileName">the name of the file containing the restore point</param>
        /// <returns>whether or not the entry could be deleted</returns>
        public Boolean DeleteEntry(String FileName)
        {
            MemoryHashFileNamePair tmpPair = FindEntry(FileName);
            // Remove compares the struct by its field values. The default pair therefore removes
            // an entry only if one is identical to it; otherwise the result is false.
            return MemoryRestoreColl.Remove(tmpPair);
        }
    }
}
