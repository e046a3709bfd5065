using System;

namespace MemoryModule
{
    /// <summary>
    /// This class implements a eeprom restore point, which contains an eeprom configuration as well as 
    /// a description of the eeprom configuration
    /// </summary>
    public class RestorePoint
    {
        /// <summary>
        /// The eeprom configuration
        /// </summary>
        public Memory Mem;

        /// <summary>
        /// The description of the eeprom configuration
        /// </summary>
        public String Description;

        /// <summary>
        /// This class instantiates a standard RestorePoint
        /// </summary>
        public RestorePoint()
        {
            // XmlSerializer needs this parameterless constructor; the memory gets the standard
            // line size.
            Mem = new Memory();
            Description = "";
        }

        /// <summary>
        /// This constructor instantiates a restore point with a specific eeprom configuration and an arbitrary description
        /// </summary>
        /// <param name="mem">the eeprom configuration</param>
        /// <param name="description">a description (default would be a timestamp)</param>
        public RestorePoint(Memory mem, String description)
        {
            // This keeps the reference, so later changes to mem show up in this restore point.
            Mem = mem;
            Description = description;
        }

        /// <summary>
        /// A copy constructor for the restore point
        /// </summary>
        /// <param name="restPoint">the restore point which shall be copied</param>
        public RestorePoint(RestorePoint restPoint)
        {
            // This makes a deep copy, so the restore point no longer follows changes to the live
            // configuration.
            Mem = new Memory(restPoint.Mem);
            Description = restPoint.Description;
        }

        public override string ToString()
        {
            return this.Description;
        }
    }
}
